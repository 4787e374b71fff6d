Vue.createApp({
    setup() {
        const state = Vue.reactive({
            res: window.res || {},
            years: [], accounts: [], financialYearId: null, accountId: 0, dateFrom: '', dateTo: '',
            account: null,
            detail: { rows: [], totalDebit: 0, totalCredit: 0, balance: 0 },
            message: ''
        });
        const dateFromRef = Vue.ref(null);
        const dateToRef = Vue.ref(null);
        const accountTitleRef = Vue.ref(null);
        const tableBodyRef = Vue.ref(null);
        const balanceRef = Vue.ref(null);
        const api = StorageManager.api;
        const fail = err => state.message = err.message;

        const methods = {
            load() {
                if (!state.accountId) { state.message = state.res.Ld_SelectAccount; return; }
                state.message = '';
                const query = new URLSearchParams({ accountId: state.accountId });
                if (state.financialYearId != null) query.set('financialYearId', state.financialYearId);
                if (state.dateFrom) query.set('dateFrom', state.dateFrom);
                if (state.dateTo) query.set('dateTo', state.dateTo);
                api('/api/Ledger/GetAccount?accountId=' + state.accountId).then(res => state.account = res.data.result, fail);
                api('/api/Ledger/GetLedgerDetail?' + query).then(res => state.detail = res.data.result, fail);
            },
            clearDates() {
                state.dateFrom = state.dateTo = '';
                dateFromRef.value.value = dateToRef.value.value = '';
            }
        };

        Vue.onMounted(() => {
            JalaliDate.attach(dateFromRef.value, date => state.dateFrom = date);
            JalaliDate.attach(dateToRef.value, date => state.dateTo = date);
            api('/api/Ledger/GetFinancialYears').then(res => state.years = res.data.result, fail);
            api('/api/Ledger/GetAccounts').then(res => state.accounts = res.data.result, fail);
        });

        return { state, methods, dateFromRef, dateToRef, accountTitleRef, tableBodyRef, balanceRef };
    }
}).mount('#app');
