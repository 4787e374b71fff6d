Vue.createApp({
    setup() {
        const state = Vue.reactive({ res: window.res || {}, docType: 'proforma', fastFoodOnly: false, orders: [], message: '' });
        const tabsRef = Vue.ref(null);
        const tableBodyRef = Vue.ref(null);
        const fail = err => state.message = err.message;

        const methods = {
            load() {
                const fastFood = state.docType === 'invoice' && state.fastFoodOnly ? '?fastFoodOnly=true' : '';
                StorageManager.api('/api/Orders/GetOrders/' + state.docType + fastFood).then(res => state.orders = res.data.result, fail);
            },
            show(docType) {
                state.docType = docType;
                methods.load();
            },
            remove(order) {
                if (!confirm(state.res.Ol_DeleteConfirm)) return;
                StorageManager.api('/api/Orders/' + state.docType + '/' + order.id, 'DELETE')
                    .then(() => state.orders = state.orders.filter(o => o.id !== order.id), fail);
            }
        };

        Vue.onMounted(methods.load);

        return { state, methods, tabsRef, tableBodyRef };
    }
}).mount('#app');
