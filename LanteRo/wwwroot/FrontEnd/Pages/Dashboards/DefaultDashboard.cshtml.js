Vue.createApp({
    setup() {
        const state = Vue.reactive({
            res: window.res || {},
            welcomeMessage: (window.res || {}).Dashboard_Welcome || '',
            // There is no notification source yet.
            hasNotifications: false
        });

        const currentDateRef = Vue.ref(null);
        const currentTimeRef = Vue.ref(null);
        const userNameRef = Vue.ref(null);
        const quickActionsGridRef = Vue.ref(null);
        const kpiRefs = {
            kpiInventoryValueRef: Vue.ref(null),
            kpiTotalProductsRef: Vue.ref(null),
            kpiTodayTransactionsRef: Vue.ref(null),
            kpiMonthlySalesRef: Vue.ref(null),
            kpiMonthlyPurchasesRef: Vue.ref(null),
            kpiOpenDocumentsRef: Vue.ref(null)
        };

        const methods = {
            onNotificationsClick() {
                alert(state.res.Dashboard_NoNotifications);
            }
        };

        function setText(ref, text) {
            if (ref.value) ref.value.textContent = text;
        }

        Vue.onMounted(() => {
            const serverTime = new persianDate(new Date(window.__wtServerTimeUtc)).toLocale('en');
            setText(currentDateRef, serverTime.format('YYYY/MM/DD'));
            setText(currentTimeRef, serverTime.format('HH:mm'));

            PermissionManager.apply(quickActionsGridRef.value);

            StorageManager.api('/api/Dashboard/GetKpis').then(res => {
                const kpi = res.data.result;
                const number = value => Number(value).toLocaleString('en-US');
                setText(userNameRef, kpi.userName);
                setText(kpiRefs.kpiInventoryValueRef, number(kpi.inventoryValue));
                setText(kpiRefs.kpiTotalProductsRef, number(kpi.totalProducts));
                setText(kpiRefs.kpiTodayTransactionsRef, number(kpi.todayTransactions));
                setText(kpiRefs.kpiMonthlySalesRef, number(kpi.monthlySales));
                setText(kpiRefs.kpiMonthlyPurchasesRef, number(kpi.monthlyPurchases));
                setText(kpiRefs.kpiOpenDocumentsRef, number(kpi.openDocuments));
            }, err => {
                Object.values(kpiRefs).forEach(ref => setText(ref, '—'));
                alert(err.message);
            });
        });

        return { state, methods, currentDateRef, currentTimeRef, userNameRef, quickActionsGridRef, ...kpiRefs };
    }
}).mount('#app');
