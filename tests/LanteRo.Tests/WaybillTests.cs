/*
 * Tests the waybill flow over HTTP. A waybill is submitted and listed through the Orders endpoint
 * for its owner only. It is then updated with replacement lines, read back, and deleted through
 * the Orders route. It also checks that an unknown document type lists nothing and cannot be
 * deleted, and that a waybill with no lines is rejected. The final queries show waybills are
 * stored in StoreReceipts and StoreReceiptDetails.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LanteRo.Tests;

public class WaybillTests
{
    private readonly TestApp _app = TestApp.Instance;

    private async Task<int> Kala(string name) => await _app.Insert($"INSERT INTO dbo.\"Kala\" (\"Name\") VALUES ({name}) RETURNING \"ID\" AS \"Value\"");

    [Fact]
    public async Task Waybill_is_listed_for_its_user_read_updated_and_deleted()
    {
        await _app.OpenFinancialYear();
        var customer = await _app.Hesab("مشتری حواله");
        var (rice, oil) = (await Kala("برنج"), await Kala("روغن"));
        // Two distinct user ids let the test show that one user's waybill is hidden from the
        // other.
        var owner = _app.Client(6101);
        var other = _app.Client(6102);

        var submitted = await TestApp.Json(await owner.PostAsJsonAsync("api/Waybill/Submit", new
        {
            customerAccountId = customer, date = "1405/09/20", lines = new[] { new { kalaId = rice, unitId = 3, quantity = 4m } }
        }));
        var id = submitted.GetProperty("data").GetProperty("result").GetProperty("id").GetInt32();

        var listed = await TestApp.Json(await owner.GetAsync("api/Orders/GetOrders/waybill"));
        var row = listed.GetProperty("data").GetProperty("result").EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == id);
        // itemsCount is 4 for a single line of quantity 4, so it follows the quantity total, not
        // the number of lines.
        Assert.Equal(("مشتری حواله", "1405/09/20", 4m), (row.GetProperty("customer").GetString(), row.GetProperty("date").GetString(), row.GetProperty("itemsCount").GetDecimal()));
        var othersList = await TestApp.Json(await other.GetAsync("api/Orders/GetOrders/waybill"));
        Assert.DoesNotContain(othersList.GetProperty("data").GetProperty("result").EnumerateArray(), r => r.GetProperty("id").GetInt32() == id);

        // The update sends two lines, and the read-back must hold exactly these, in this order, in
        // place of the original line.
        var update = await owner.PutAsJsonAsync("api/Waybill/Update", new
        {
            id, customerAccountId = customer, lines = new[] { new { kalaId = oil, unitId = 2, quantity = 1m }, new { kalaId = rice, unitId = 3, quantity = 2m } }
        });
        Assert.Equal(HttpStatusCode.OK, update.StatusCode);
        var read = await TestApp.Json(await owner.GetAsync($"api/Waybill/{id}"));
        var lines = read.GetProperty("data").GetProperty("result").GetProperty("lines").EnumerateArray()
            .Select(l => (l.GetProperty("kalaId").GetInt32(), l.GetProperty("quantity").GetDecimal())).ToList();
        Assert.Equal([(oil, 1m), (rice, 2m)], lines);

        // A non-owner's delete and read both answer 404, as though the waybill did not exist.
        Assert.Equal(HttpStatusCode.NotFound, (await other.DeleteAsync($"api/Waybill/{id}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await other.GetAsync($"api/Waybill/{id}")).StatusCode);
        // The owner deletes through the Orders route with doc type waybill, and both the header
        // row and its detail rows must be gone.
        Assert.Equal(HttpStatusCode.OK, (await owner.DeleteAsync($"api/Orders/waybill/{id}")).StatusCode);
        Assert.False(await _app.Db(db => db.StoreReceipts.AnyAsync(s => s.ID == id)));
        Assert.False(await _app.Db(db => db.StoreReceiptDetails.AnyAsync(d => d.StoreReceiptID == id)));
    }

    [Fact]
    public async Task Unknown_doc_type_lists_nothing_and_cannot_delete_and_a_waybill_needs_lines()
    {
        var client = _app.Client(6103);

        // "receipt" is an unknown doc type here: listing returns an empty array, while deleting
        // answers 400.
        var list = await TestApp.Json(await client.GetAsync("api/Orders/GetOrders/receipt"));
        var delete = await client.DeleteAsync("api/Orders/receipt/1");
        // An empty line list must be refused with 400 and the specific message checked below.
        var noLines = await client.PostAsJsonAsync("api/Waybill/Submit", new { customerAccountId = 1, lines = Array.Empty<object>() });

        Assert.Equal(0, list.GetProperty("data").GetProperty("result").GetArrayLength());
        Assert.Equal(HttpStatusCode.BadRequest, delete.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, noLines.StatusCode);
        Assert.Equal("حواله باید حداقل یک ردیف کالا داشته باشد", (await TestApp.Json(noLines)).GetProperty("message").GetString());
    }
}
