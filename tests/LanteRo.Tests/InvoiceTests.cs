/*
 * Exercises the invoice page API over HTTP: next proforma and order numbers, submitting and
 * reading back lines, discounts and customer, updating, owner-only deletion, and rejection of zero
 * quantity. It also covers barcode lookup and which discount types are offered for invoices. Kala
 * inserts products through raw SQL, and Result unwraps the data.result envelope used by these
 * responses.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Domain.Entities;
using Xunit;

namespace LanteRo.Tests;

public class InvoiceTests
{
    private readonly TestApp _app = TestApp.Instance;

    /// <summary>
    /// The interpolated FormattableString turns name and barcode into SQL parameters, so a null
    /// barcode is stored as NULL.
    /// </summary>
    private Task<int> Kala(string name, string? barcode = null)
        => _app.Insert($"INSERT INTO dbo.\"Kala\" (\"Name\", \"BarCode\") VALUES ({name}, {barcode}) RETURNING \"ID\" AS \"Value\"");

    private static JsonElement Result(JsonElement json) => json.GetProperty("data").GetProperty("result");

    [Fact]
    public async Task Proforma_and_fast_food_invoice_are_read_back_and_numbers_advance()
    {
        await _app.OpenFinancialYear();
        var (bread, milk) = (await Kala("نان"), await Kala("شیر"));
        // A Type 2 entry with IsFactor true is the kind the last test expects in the discount type
        // list, so it is used here as the invoice discount.
        var discount = (await _app.Add(new TypeExtraFactorEntity { Type = 2, IsFactor = true, Name = "تخفیف ویژه" })).Id;
        var customer = await _app.Hesab("مشتری فاکتور");
        var client = _app.Client(7201);
        var body = new
        {
            customerAccountId = customer, isFastFood = true,
            lines = new[] { new { kalaId = bread, quantity = 2m, price = 1000m }, new { kalaId = milk, quantity = 1m, price = 500m } },
            discounts = new[] { new { typeId = discount, amount = 300m } }
        };

        // Both next numbers are read before submitting. The proforma is expected to take them and
        // the invoice the following ones, so the two kinds advance one shared sequence. The
        // assembly disables test parallelization, so no other submit can interleave.
        var nextNumber = Result(await TestApp.Json(await client.GetAsync("api/InvoicePage/GetNextInvoiceNumber"))).GetInt32();
        var nextOrder = Result(await TestApp.Json(await client.GetAsync("api/InvoicePage/GetNextSefareshNumber"))).GetInt32();
        var proforma = Result(await TestApp.Json(await client.PostAsJsonAsync("api/InvoicePage/Submit/proforma", body)));
        var invoice = Result(await TestApp.Json(await client.PostAsJsonAsync("api/InvoicePage/Submit/invoice", body)));

        Assert.Equal((nextNumber.ToString(), nextOrder), (proforma.GetProperty("number").GetString(), proforma.GetProperty("sefareshNumber").GetInt32()));
        Assert.Equal(((nextNumber + 1).ToString(), nextOrder + 1), (invoice.GetProperty("number").GetString(), invoice.GetProperty("sefareshNumber").GetInt32()));
        foreach (var (docType, id) in new[] { ("proforma", proforma.GetProperty("id").GetInt32()), ("invoice", invoice.GetProperty("id").GetInt32()) })
        {
            var read = Result(await TestApp.Json(await client.GetAsync($"api/InvoicePage/{docType}/{id}")));
            // 2 × 1000 + 1 × 500 = 2500, less the 300 discount, gives the 2200 stored total for
            // both the proforma and the invoice.
            Assert.Equal(2200m, read.GetProperty("totalFactor").GetDecimal());
            // Lines must come back in the order they were submitted.
            Assert.Equal([(bread, 2m), (milk, 1m)], read.GetProperty("lines").EnumerateArray().Select(l => (l.GetProperty("kalaId").GetInt32(), l.GetProperty("quantity").GetDecimal())));
            Assert.Equal(300m, read.GetProperty("discounts")[0].GetProperty("amount").GetDecimal());
            Assert.Equal("مشتری فاکتور", read.GetProperty("customerName").GetString());
        }
    }

    [Fact]
    public async Task Update_replaces_lines_and_others_cannot_delete_and_zero_quantity_is_rejected()
    {
        await _app.OpenFinancialYear();
        var (tea, sugar) = (await Kala("چای"), await Kala("قند"));
        var owner = _app.Client(7202);
        // Created with only one line and no customer or fast-food flag, which the API must accept.
        var created = Result(await TestApp.Json(await owner.PostAsJsonAsync("api/InvoicePage/Submit/invoice", new
        {
            lines = new[] { new { kalaId = tea, quantity = 1m, price = 100m } }
        })));
        var id = created.GetProperty("id").GetInt32();

        // The update sends only a sugar line. The read-back must show the tea line replaced, a
        // total of 3 × 50 = 150, and a null unitId because no unit was sent.
        var update = await owner.PutAsJsonAsync("api/InvoicePage/Update", new { id, lines = new[] { new { kalaId = sugar, quantity = 3m, price = 50m } } });
        var read = Result(await TestApp.Json(await owner.GetAsync($"api/InvoicePage/invoice/{id}")));
        // Another user's delete is expected to answer 404 rather than a permission error, so the
        // invoice looks absent to non-owners.
        var othersDelete = await _app.Client(7203).DeleteAsync($"api/InvoicePage/invoice/{id}");
        var zero = await owner.PostAsJsonAsync("api/InvoicePage/Submit/invoice", new { lines = new[] { new { kalaId = tea, quantity = 0m, price = 100m } } });

        Assert.Equal(HttpStatusCode.OK, update.StatusCode);
        Assert.Equal([sugar], read.GetProperty("lines").EnumerateArray().Select(l => l.GetProperty("kalaId").GetInt32()));
        Assert.Equal(150m, read.GetProperty("totalFactor").GetDecimal());
        Assert.Equal(JsonValueKind.Null, read.GetProperty("lines")[0].GetProperty("unitId").ValueKind);
        Assert.Equal(HttpStatusCode.NotFound, othersDelete.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, zero.StatusCode);
        // The owner's delete comes last, so its OK also shows the other user's failed delete left
        // the invoice in place.
        Assert.Equal(HttpStatusCode.OK, (await owner.DeleteAsync($"api/InvoicePage/invoice/{id}")).StatusCode);
    }

    [Fact]
    public async Task Barcode_finds_the_lowest_id_and_discount_types_are_type_2_for_invoices()
    {
        // A random suffix keeps this barcode unique in the shared database, so only the two
        // products inserted here can match it.
        var barcode = "BC-" + Guid.NewGuid().ToString("N")[..8];
        var first = await Kala("کالای اول", barcode);
        await Kala("کالای دوم", barcode);
        // The three discount types each differ in Type or IsFactor; only Type 2 with IsFactor true
        // should be listed for invoices.
        var listed = (await _app.Add(new TypeExtraFactorEntity { Type = 2, IsFactor = true, Name = "تخفیف نقدی" })).Id;
        var notForInvoices = (await _app.Add(new TypeExtraFactorEntity { Type = 2, IsFactor = false, Name = "خارج از فاکتور" })).Id;
        var otherType = (await _app.Add(new TypeExtraFactorEntity { Type = 1, IsFactor = true, Name = "حمل" })).Id;
        var client = _app.Client(1);

        var found = Result(await TestApp.Json(await client.GetAsync($"api/InvoicePage/GetProductByBarcode?barcode={barcode}")));
        // %20 is a single space; a blank barcode is expected to answer 404 rather than match
        // anything.
        var blank = await client.GetAsync("api/InvoicePage/GetProductByBarcode?barcode=%20");
        var types = Result(await TestApp.Json(await client.GetAsync("api/InvoicePage/GetDiscountTypes"))).EnumerateArray().Select(t => t.GetProperty("id").GetInt32()).ToList();

        Assert.Equal(first, found.GetProperty("id").GetInt32());
        Assert.Equal(HttpStatusCode.NotFound, blank.StatusCode);
        Assert.Contains(listed, types);
        Assert.DoesNotContain(notForInvoices, types);
        Assert.DoesNotContain(otherType, types);
    }
}
