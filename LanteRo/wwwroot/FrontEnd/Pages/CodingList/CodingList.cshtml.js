Vue.createApp({
    setup() {
        const state = Vue.reactive({ res: window.res || {}, categories: [], categoryId: null, items: [], message: '' });
        const categorySelectRef = Vue.ref(null);
        const tableBodyRef = Vue.ref(null);
        const fail = err => state.message = err.message;

        const methods = {
            loadItems() {
                const query = state.categoryId == null ? '' : '?categoryId=' + state.categoryId;
                StorageManager.api('/api/Coding/GetItems' + query).then(res => state.items = res.data.result, fail);
            }
        };

        Vue.onMounted(() => {
            StorageManager.api('/api/Coding/GetCategories').then(res => state.categories = res.data.result, fail);
            methods.loadItems();
        });

        return { state, methods, categorySelectRef, tableBodyRef };
    }
}).mount('#app');
