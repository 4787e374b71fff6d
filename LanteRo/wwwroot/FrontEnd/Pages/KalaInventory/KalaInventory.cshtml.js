Vue.createApp({
    setup() {
        const state = Vue.reactive({ res: window.res || {}, groups: [], groupKalaId: null, items: [], message: '' });
        const groupSelectRef = Vue.ref(null);
        const tableBodyRef = Vue.ref(null);
        const fail = err => state.message = err.message;

        const methods = {
            loadItems() {
                const query = state.groupKalaId == null ? '' : '?groupKalaId=' + state.groupKalaId;
                StorageManager.api('/api/KalaInventory/GetItems' + query).then(res => state.items = res.data.result, fail);
            }
        };

        Vue.onMounted(() => {
            StorageManager.api('/api/KalaInventory/GetCategories').then(res => state.groups = res.data.result, fail);
            methods.loadItems();
        });

        return { state, methods, groupSelectRef, tableBodyRef };
    }
}).mount('#app');
