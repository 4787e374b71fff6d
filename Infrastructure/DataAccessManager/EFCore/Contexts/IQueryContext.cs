using Microsoft.EntityFrameworkCore;

namespace Infrastructure.DataAccessManager.EFCore.Contexts;

/// <summary>
/// Read access to the schema; DataContext implements it and is registered as the same scoped
/// instance.
/// </summary>
public interface IQueryContext
{
    DbSet<T> Set<T>() where T : class;
    IQueryable<T> FromSqlInterpolated<T>(FormattableString sql) where T : class;
}
