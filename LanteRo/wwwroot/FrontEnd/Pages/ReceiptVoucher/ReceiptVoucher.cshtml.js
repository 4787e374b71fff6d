Vue.createApp({
    setup() {
        const emptyVoucher = () => ({
            receiptNumber: '', payerAccountId: 0, receiptDate: JalaliDate.today(), receiptTime: '', description: '',
            cashAmount: 0, cheques: [], depositAmount: 0, depositBankAccountId: null, discountAmount: 0
        });
        const emptyTransfer = () => ({
            receiptNumber: '', payerAccountId: 0, bankAccountId: 0, transferNumber: '', receiptDate: JalaliDate.today(), amount: 0
        });
        const state = Vue.reactive({
            res: window.res || {},
            accounts: [], bankAccounts: [], bankNames: [],
            defaults: { hasSandogh: true, hasDaftarCheck: true, hasTakhfif: true, messages: {} },
            voucher: emptyVoucher(),
            transfer: emptyTransfer(),
            balance: 0,
            message: '', messageClass: ''
        });
        const messageRef = Vue.ref(null);
        const voucherDateRef = Vue.ref(null);
        const transferDateRef = Vue.ref(null);
        const voucherTotalRef = Vue.ref(null);
        const balanceRef = Vue.ref(null);
        const submitVoucherRef = Vue.ref(null);
        const submitTransferRef = Vue.ref(null);

        const api = StorageManager.api;
        const result = res => res.data.result;
        // An emptied number input holds ''; it is sent as 0.
        const num = value => Number(value) || 0;
        function show(message, ok) {
            state.message = message;
            state.messageClass = ok ? 'msg-success' : 'msg-error';
        }
        const fail = err => show(err.message, false);

        function loadNumbers() {
            api('/api/ReceiptVoucher/GetNextReceiptNumber').then(res => state.voucher.receiptNumber = String(res.data.nextReceiptNumber), fail);
            api('/api/ReceiptTransfer/GetNextReceiptNumber').then(res => state.transfer.receiptNumber = String(res.data.nextReceiptNumber), fail);
        }

        const methods = {
            voucherTotal() {
                const v = state.voucher;
                return (v.cashAmount || 0) + (v.depositAmount || 0) + (v.discountAmount || 0)
                    + v.cheques.reduce((sum, c) => sum + (c.amount || 0), 0);
            },
            addCheque() {
                state.voucher.cheques.push({ bankName: '', chequeNumber: '', dueDate: '', amount: 0 });
            },
            removeCheque(index) {
                state.voucher.cheques.splice(index, 1);
            },
            loadBalance() {
                if (!state.transfer.payerAccountId) { state.balance = 0; return; }
                api('/api/ReceiptTransfer/GetAccountBalance?accountId=' + state.transfer.payerAccountId)
                    .then(res => state.balance = res.data.balance, fail);
            },
            submitVoucher() {
                const v = state.voucher;
                const body = Object.assign({}, v, {
                    cashAmount: num(v.cashAmount), depositAmount: num(v.depositAmount), discountAmount: num(v.discountAmount),
                    cheques: v.cheques.map(c => Object.assign({}, c, { amount: num(c.amount) }))
                });
                api('/api/ReceiptVoucher/Submit', 'POST', body).then(res => {
                    show(res.message + ' (' + result(res).receiptNumber + ')', true);
                    // The date input keeps the picked date, and so does the next voucher.
                    Object.assign(state.voucher, emptyVoucher(), { receiptDate: v.receiptDate });
                    loadNumbers();
                }, fail);
            },
            submitTransfer() {
                const t = state.transfer;
                api('/api/ReceiptTransfer/Submit', 'POST', Object.assign({}, t, { amount: num(t.amount) })).then(res => {
                    show(res.message + ' (' + result(res) + ')', true);
                    Object.assign(state.transfer, emptyTransfer(), { receiptDate: t.receiptDate });
                    state.balance = 0;
                    loadNumbers();
                }, fail);
            }
        };

        Vue.onMounted(() => {
            JalaliDate.attach(voucherDateRef.value, date => state.voucher.receiptDate = date, true);
            JalaliDate.attach(transferDateRef.value, date => state.transfer.receiptDate = date, true);
            api('/api/ReceiptVoucher/GetAccounts').then(res => state.accounts = result(res), fail);
            api('/api/ReceiptVoucher/GetBankAccounts').then(res => state.bankAccounts = result(res), fail);
            api('/api/ReceiptVoucher/GetBankNames').then(res => state.bankNames = result(res), fail);
            api('/api/ReceiptVoucher/GetDefaultAccountsStatus').then(res => state.defaults = res.data, fail);
            loadNumbers();
        });

        return { state, methods, messageRef, voucherDateRef, transferDateRef, voucherTotalRef, balanceRef, submitVoucherRef, submitTransferRef };
    }
}).mount('#app');
