#!/usr/bin/env bash
# Stand-in for the desktop program's SQL Server database: a PostgreSQL 15 server (Debian's
# package) on 127.0.0.1:55432, with the database "lantero" recreated from schema.sql on every run.
# appsettings.Development.json points the program at it.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=55432
data=/tmp/lantero-pgdata
bin=/usr/lib/postgresql/15/bin

if [ ! -x "$bin/postgres" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql-15 >/dev/null
fi

if ! "$bin/pg_isready" -q -h 127.0.0.1 -p "$port"; then
    rm -rf "$data"
    mkdir -p "$data"
    chown postgres "$data"
    runuser -u postgres -- "$bin/initdb" -D "$data" -A trust -U postgres >/dev/null
    runuser -u postgres -- "$bin/pg_ctl" -D "$data" -l "$data/server.log" -w \
        -o "-h 127.0.0.1 -p $port -k /tmp" start >/dev/null
fi

psql=(psql -h 127.0.0.1 -p "$port" -U postgres -v ON_ERROR_STOP=1 -q)
"${psql[@]}" -d postgres <<'SQL'
DROP DATABASE IF EXISTS lantero WITH (FORCE);
DO $$ BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'lantero') THEN
        CREATE ROLE lantero LOGIN PASSWORD 'lantero';
    END IF;
END $$;
CREATE DATABASE lantero OWNER lantero;
SQL
"${psql[@]}" -d lantero -U lantero -f "$here/schema.sql"
echo "stand-in database ready on 127.0.0.1:$port"
