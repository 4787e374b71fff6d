Vue.createApp({
    setup() {
        const res = window.res || {};
        const emptyFilters = () => ({ number: '', customer: '', status: '', dateFrom: '', dateTo: '', amountMin: null, amountMax: null });
        // Each sortable column: the row field and the name of its header (ref name + 'Ref', icon + 'IconRef').
        const sortColumns = [['number', 'thNumber'], ['date', 'thDate'], ['customer', 'thCustomer'], ['itemsCount', 'thItems'], ['amount', 'thAmount'], ['status', 'thStatus']];
        const state = Vue.reactive({
            res: res,
            rows: [],
            search: '',
            filters: emptyFilters(),
            sort: { field: '', dir: 1 }
        });
        const refNames = ['newBtnRef', 'searchInputRef', 'filterToggleRef', 'filterBadgeRef', 'listCountRef', 'filtersPanelRef',
            'filterNumberRef', 'filterCustomerRef', 'filterStatusRef', 'filterDateFromRef', 'filterDateToRef', 'amountSliderRef',
            'filterAmountMinRef', 'filterAmountMaxRef', 'amountFillRef', 'amountRangeMinRef', 'amountRangeMaxRef',
            'amountBoundMinRef', 'amountBoundMaxRef', 'filtersSummaryRef', 'clearFiltersRef', 'tableBodyRef', 'emptyStateRef',
            'thNumberRef', 'thDateRef', 'thCustomerRef', 'thItemsRef', 'thAmountRef', 'thStatusRef',
            'thNumberIconRef', 'thDateIconRef', 'thCustomerIconRef', 'thItemsIconRef', 'thAmountIconRef', 'thStatusIconRef'];
        const refs = Object.fromEntries(refNames.map(name => [name, Vue.ref(null)]));
        const el = name => refs[name].value;

        const statusText = { confirmed: res.Ord_StatusConfirmed, pending: res.Ord_StatusPending, canceled: res.Ord_StatusCanceled, done: res.Ord_StatusDone };
        const escape = text => String(text ?? '').replace(/[&<>"']/g, c => ({ '&': '&amp;', '<': '&lt;', '>': '&gt;', '"': '&quot;', "'": '&#39;' }[c]));
        const highlight = text => {
            const safe = escape(text);
            if (!state.search) return safe;
            const term = escape(state.search).replace(/[.*+?^${}()|[\]\\]/g, '\\$&');
            return safe.replace(new RegExp(term, 'gi'), m => '<mark class="op-hl">' + m + '</mark>');
        };
        const money = value => Number(value || 0).toLocaleString('en-US');
        const editUrl = id => '/InvoicePage/InvoicePage?docType=waybill' + (id ? '&id=' + id : '');

        function activeFilterCount() {
            const f = state.filters;
            return [f.number, f.customer, f.status, f.dateFrom || f.dateTo, f.amountMin != null || f.amountMax != null].filter(Boolean).length;
        }

        function visibleRows() {
            const f = state.filters, search = state.search.toLowerCase();
            const rows = state.rows.filter(r =>
                (!search || r.number.toLowerCase().includes(search) || r.customer.toLowerCase().includes(search)) &&
                (!f.number || r.number.includes(f.number)) &&
                (!f.customer || r.customer.includes(f.customer)) &&
                (!f.status || r.status === f.status) &&
                (!f.dateFrom || r.date >= f.dateFrom) &&
                (!f.dateTo || r.date <= f.dateTo) &&
                (f.amountMin == null || r.amount >= f.amountMin) &&
                (f.amountMax == null || r.amount <= f.amountMax));
            if (state.sort.field) {
                const field = state.sort.field;
                rows.sort((a, b) => (a[field] > b[field] ? 1 : a[field] < b[field] ? -1 : 0) * state.sort.dir);
            }
            return rows;
        }

        function render() {
            const rows = visibleRows();
            el('tableBodyRef').innerHTML = rows.map((r, i) => `
                <tr data-id="${r.id}">
                    <td>${i + 1}</td>
                    <td><div class="op-doc-number"><b>${highlight(r.number)}</b><span>${escape(r.date)}</span></div></td>
                    <td>${escape(r.date)}</td>
                    <td>${highlight(r.customer)}</td>
                    <td>${money(r.itemsCount)}</td>
                    <td><span class="op-amount">${money(r.amount)}<span>${escape(res.Ord_Currency)}</span></span></td>
                    <td><span class="op-status-tag ${escape(r.status)}">${escape(statusText[r.status] || r.status)}</span></td>
                    <td><div class="op-row-actions">
                        <button type="button" class="op-icon-btn" data-action="edit" title="${escape(res.Ord_Edit)}"><span class="fas fa-pen"></span></button>
                        <button type="button" class="op-icon-btn op-icon-btn--danger" data-action="delete" title="${escape(res.Ord_Delete)}"><span class="fas fa-trash"></span></button>
                    </div></td>
                </tr>`).join('');
            el('emptyStateRef').innerHTML = rows.length ? '' :
                `<div class="op-empty-state"><span class="fas fa-inbox fa-2x"></span><b>${escape(res.Ord_EmptyTitle)}</b><span>${escape(res.Ord_EmptySub)}</span></div>`;
            el('listCountRef').textContent = rows.length + ' ' + res.Ord_CountSuffix;

            const count = activeFilterCount();
            el('filterBadgeRef').textContent = count;
            el('filterBadgeRef').style.display = count ? '' : 'none';
            el('filtersSummaryRef').textContent = count ? count + ' ' + res.Ord_FiltersActive : '';

            sortColumns.forEach(([field, name]) => {
                const active = state.sort.field === field;
                el(name + 'Ref').classList.toggle('active', active);
                el(name + 'IconRef').textContent = active ? (state.sort.dir > 0 ? '↑' : '↓') : '⇅';
            });
        }

        // The amount slider spans 0 to the largest amount listed.
        function renderSlider() {
            const max = Math.max(0, ...state.rows.map(r => r.amount));
            const min = state.filters.amountMin ?? 0, top = state.filters.amountMax ?? max;
            [el('amountRangeMinRef'), el('amountRangeMaxRef')].forEach(range => range.max = max);
            el('amountRangeMinRef').value = min;
            el('amountRangeMaxRef').value = top;
            el('amountBoundMinRef').textContent = '0';
            el('amountBoundMaxRef').textContent = money(max);
            el('amountFillRef').style.right = (max ? min / max * 100 : 0) + '%';
            el('amountFillRef').style.left = (max ? 100 - top / max * 100 : 0) + '%';
        }

        function load() {
            StorageManager.api('/api/Orders/GetOrders/waybill').then(response => {
                state.rows = response.data.result;
                renderSlider();
                render();
            }, err => alert(err.message));
        }

        const methods = {
            onRowClick(event) {
                const button = event.target.closest('button[data-action]');
                if (!button) return;
                const id = Number(button.closest('tr').dataset.id);
                if (button.dataset.action === 'edit') {
                    window.location.href = editUrl(id);
                } else if (confirm(res.Ord_DeleteConfirm)) {
                    StorageManager.api('/api/Orders/waybill/' + id, 'DELETE').then(() => {
                        state.rows = state.rows.filter(r => r.id !== id);
                        render();
                    }, err => alert(err.message));
                }
            },
            clearFilters() {
                Object.assign(state.filters, emptyFilters());
                ['filterNumberRef', 'filterCustomerRef', 'filterStatusRef', 'filterDateFromRef', 'filterDateToRef', 'filterAmountMinRef', 'filterAmountMaxRef']
                    .forEach(name => el(name).value = '');
                renderSlider();
                render();
            }
        };

        Vue.onMounted(() => {
            const bind = (name, event, handler) => el(name).addEventListener(event, handler);
            bind('newBtnRef', 'click', () => window.location.href = editUrl());
            bind('searchInputRef', 'input', e => { state.search = e.target.value.trim(); render(); });
            bind('filterToggleRef', 'click', () => {
                const open = el('filtersPanelRef').style.display === 'none';
                el('filtersPanelRef').style.display = open ? '' : 'none';
                el('filterToggleRef').classList.toggle('active', open);
            });
            bind('filterNumberRef', 'input', e => { state.filters.number = e.target.value.trim(); render(); });
            bind('filterCustomerRef', 'input', e => { state.filters.customer = e.target.value.trim(); render(); });
            bind('filterStatusRef', 'change', e => { state.filters.status = e.target.value; render(); });
            JalaliDate.attach(el('filterDateFromRef'), date => { state.filters.dateFrom = date; render(); });
            JalaliDate.attach(el('filterDateToRef'), date => { state.filters.dateTo = date; render(); });
            const amount = (key, value) => { state.filters[key] = value === '' ? null : Number(value); renderSlider(); render(); };
            bind('filterAmountMinRef', 'input', e => amount('amountMin', e.target.value));
            bind('filterAmountMaxRef', 'input', e => amount('amountMax', e.target.value));
            bind('amountRangeMinRef', 'input', e => { el('filterAmountMinRef').value = e.target.value; amount('amountMin', e.target.value); });
            bind('amountRangeMaxRef', 'input', e => { el('filterAmountMaxRef').value = e.target.value; amount('amountMax', e.target.value); });
            bind('clearFiltersRef', 'click', methods.clearFilters);
            bind('tableBodyRef', 'click', methods.onRowClick);
            sortColumns.forEach(([field, name]) => bind(name + 'Ref', 'click', () => {
                state.sort.dir = state.sort.field === field ? -state.sort.dir : 1;
                state.sort.field = field;
                render();
            }));
            load();
        });

        return { state, methods, ...refs };
    }
}).mount('#app');
