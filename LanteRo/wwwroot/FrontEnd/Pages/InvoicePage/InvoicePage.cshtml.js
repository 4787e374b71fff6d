Vue.createApp({
    setup() {
        const query = new URLSearchParams(window.location.search);
        const state = Vue.reactive({
            res: window.res || {},
            docType: query.get('docType') || 'invoice',
            id: Number(query.get('id')) || 0,
            number: '',
            customers: [], categories: [], products: [], allProducts: [], discounts: [],
            customerAccountId: null, date: JalaliDate.today(), description: '', isFastFood: false,
            categoryId: null, productId: null, lines: [],
            errors: [], message: '', messageClass: ''
        });
        const messageRef = Vue.ref(null);
        const customerSelectRef = Vue.ref(null);
        const dateRef = Vue.ref(null);
        const productSelectRef = Vue.ref(null);
        const barcodeRef = Vue.ref(null);
        const linesBodyRef = Vue.ref(null);
        const totalRef = Vue.ref(null);

        const api = StorageManager.api;
        const result = res => res.data.result;
        const isWaybill = () => state.docType === 'waybill';
        // Lookups that fail (the SQL Server-only ones on the stand-in) show their error and the page goes on.
        const report = err => state.errors.push(err.message);
        function show(message, ok) {
            state.message = message;
            state.messageClass = ok ? 'msg-success' : 'msg-error';
        }

        // A line from the product's profile: its units (default first) and price.
        function lineFor(product, line) {
            const units = product.units.length ? product.units : [{ unitId: null, name: product.unit }];
            return {
                kalaId: product.id, name: product.name, units: units,
                unitId: line && line.unitId != null ? line.unitId : units[0].unitId,
                quantity: line ? line.quantity : 1,
                price: line && line.price != null ? line.price : product.price
            };
        }

        function ensureCustomer(id, name) {
            if (id && !state.customers.some(c => c.id === id)) state.customers.push({ id: id, name: name || ('#' + id) });
        }

        const methods = {
            linesTotal() {
                return state.lines.reduce((sum, l) => sum + (l.quantity || 0) * (l.price || 0), 0);
            },
            discountTotal() {
                return state.discounts.reduce((sum, d) => sum + (d.amount || 0), 0);
            },
            loadNumber() {
                state.number = '';
                if (!state.id && !isWaybill())
                    api('/api/InvoicePage/GetNextInvoiceNumber').then(res => state.number = String(result(res)), report);
            },
            loadCategoryProducts() {
                if (state.categoryId == null) { state.products = state.allProducts; return; }
                api('/api/InvoicePage/GetProducts?groupKalaId=' + state.categoryId)
                    .then(res => state.products = result(res), err => { report(err); state.products = state.allProducts; });
            },
            addProduct(id) {
                if (!id) return;
                api('/api/InvoicePage/GetProduct/' + id).then(res => state.lines.push(lineFor(result(res))), err => show(err.message, false));
            },
            addByBarcode() {
                const barcode = barcodeRef.value.value.trim();
                api('/api/InvoicePage/GetProductByBarcode?barcode=' + encodeURIComponent(barcode)).then(res => {
                    state.lines.push(lineFor(result(res)));
                    barcodeRef.value.value = '';
                }, err => show(err.message, false));
            },
            submit() {
                // Emptied quantities and prices go as 0, and a waybill's walk-in customer as 0, for the services' own checks.
                const body = {
                    id: state.id, customerAccountId: isWaybill() ? state.customerAccountId || 0 : state.customerAccountId, date: state.date, description: state.description,
                    isFastFood: state.isFastFood,
                    lines: state.lines.map(l => ({ kalaId: l.kalaId, unitId: l.unitId, quantity: Number(l.quantity) || 0, price: Number(l.price) || 0 })),
                    discounts: state.discounts.filter(d => d.amount > 0).map(d => ({ typeId: d.id, amount: d.amount }))
                };
                const base = isWaybill() ? '/api/Waybill/' : '/api/InvoicePage/';
                const call = state.id ? api(base + 'Update', 'PUT', body) : api(base + 'Submit' + (isWaybill() ? '' : '/' + state.docType), 'POST', body);
                call.then(res => {
                    const saved = result(res);
                    if (!state.id) state.id = saved.id;
                    state.number = saved.number || saved.receiptNumber || state.number;
                    show(res.message + (saved.sefareshNumber ? ' — ' + state.res.Inv_OrderNumber + ': ' + saved.sefareshNumber : ''), true);
                }, err => show(err.message, false));
            }
        };

        function loadDocument() {
            const url = isWaybill() ? '/api/Waybill/' + state.id : '/api/InvoicePage/' + state.docType + '/' + state.id;
            api(url).then(res => {
                const doc = result(res);
                state.number = doc.number || doc.receiptNumber;
                state.date = doc.date;
                dateRef.value.value = doc.date;
                state.description = doc.description;
                state.isFastFood = !!doc.isFastFood;
                state.customerAccountId = doc.customerAccountId || null;
                ensureCustomer(state.customerAccountId, doc.customerName);
                (doc.discounts || []).forEach(d => {
                    const type = state.discounts.find(t => t.id === d.typeId);
                    if (type) type.amount = d.amount;
                });
                Promise.all(doc.lines.map(line => api('/api/InvoicePage/GetProduct/' + line.kalaId).then(p => lineFor(result(p), line))))
                    .then(lines => state.lines = lines, err => show(err.message, false));
            }, err => show(err.message, false));
        }

        Vue.onMounted(() => {
            JalaliDate.attach(dateRef.value, date => state.date = date, true);
            api('/api/InvoicePage/GetCustomers').then(res => {
                state.customers = result(res).concat(state.customers.filter(c => !result(res).some(r => r.id === c.id)));
            }, report);
            api('/api/InvoicePage/GetCategories').then(res => state.categories = result(res), report);
            api('/api/InvoicePage/GetAllProducts').then(res => state.products = state.allProducts = result(res), report);
            api('/api/InvoicePage/GetDiscountTypes')
                .then(res => state.discounts = result(res).map(t => ({ id: t.id, name: t.name, amount: 0 })), report)
                .then(() => { if (state.id) loadDocument(); });
            methods.loadNumber();
        });

        return { state, methods, messageRef, customerSelectRef, dateRef, productSelectRef, barcodeRef, linesBodyRef, totalRef };
    }
}).mount('#app');
