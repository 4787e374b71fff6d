/*
 * Tests the receipt transfer API. A submit must store a transfer row and a two-line balanced
 * accounting document, linked through AccDocumentHavalehs. Concurrent submits must each get their
 * own receipt and document numbers. The next receipt number comes from existing rows, and a
 * missing transfer number or closed year answers 400 without writing. BankAndPayer creates the
 * payer account and a bank record whose ledger account takes the debit line.
 */
using System.Net;
using System.Net.Http.Json;
using Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LanteRo.Tests;

public class ReceiptTransferTests
{
    private readonly TestApp _app = TestApp.Instance;

    /// <summary>
    /// The bank row points both HesabID and ControlNaghdinegiId at one ledger account, the account
    /// expected on the debit line.
    /// </summary>
    private async Task<(int payer, int bank, int bankLedger)> BankAndPayer()
    {
        var payer = await _app.Hesab("پرداخت‌کننده");
        var bankLedger = await _app.Hesab("بانک ملت جاری");
        var bank = await _app.Insert($"INSERT INTO dbo.\"HesabBankShakhsi\" (\"HesabID\", \"BankName\", \"ControlNaghdinegiId\") VALUES ({bankLedger}, 'ملت', {bankLedger}) RETURNING \"ID\" AS \"Value\"");
        return (payer, bank, bankLedger);
    }

    [Fact]
    public async Task Submit_writes_transfer_balanced_document_and_links()
    {
        var year = await _app.OpenFinancialYear();
        var (payer, bank, bankLedger) = await BankAndPayer();

        // User 7, sent in the CurrentUser header, must be stored as the transfer's CreatedUser.
        var response = await _app.Client(7).PostAsJsonAsync("api/ReceiptTransfer/Submit", new
        {
            payerAccountId = payer, bankAccountId = bank, transferNumber = "۴۵۶", receiptDate = "1405/09/22", amount = 1500m
        });

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var number = (await TestApp.Json(response)).GetProperty("data").GetProperty("result").GetInt32();
        var havaleh = await _app.Db(db => db.Havalehs.SingleAsync(h => h.HesabId == payer));
        // The submit result is the receipt number (ShomareGhabz), and the transfer number sent in
        // Persian digits must be stored as "456".
        Assert.Equal((number, "456", bank, 7, year, 1500m), (havaleh.ShomareGhabz, havaleh.ShomareHaavaleh, havaleh.BankId, havaleh.CreatedUser!.Value, havaleh.FinancialYearId!.Value, havaleh.Price));

        // Detail rows are reached through the AccDocumentHavalehs link table, keyed by the
        // transfer's ID.
        var details = await _app.Db(db => db.AccDocumentHavalehs.Where(l => l.HavalaId == havaleh.ID)
            .Join(db.AccDocumentDetails, l => l.AccDocumentId, d => d.ID, (l, d) => d).ToListAsync());
        Assert.Equal(2, details.Count);
        // Both rows belong to one document: the payer is credited 1500 and the bank ledger debited
        // 1500, so the document balances.
        Assert.Single(details.Select(d => d.AccDocumentID).Distinct());
        Assert.Equal(1500m, details.Single(d => d.SignBestan).Price);
        Assert.Equal(payer, details.Single(d => d.SignBestan).HesabID);
        Assert.Equal(bankLedger, details.Single(d => !d.SignBestan).HesabID);
        Assert.Equal(1500m, details.Single(d => !d.SignBestan).Price);

        // Four submits for the same payer are sent at once to exercise number allocation under
        // concurrency.
        var together = await Task.WhenAll(Enumerable.Range(0, 4).Select(_ => _app.Client(7).PostAsJsonAsync("api/ReceiptTransfer/Submit", new
        {
            payerAccountId = payer, bankAccountId = bank, transferNumber = "457", receiptDate = "1405/09/22", amount = 10m
        })));
        var numbers = await Task.WhenAll(together.Select(async r => (await TestApp.Json(r)).GetProperty("data").GetProperty("result").GetInt32()));
        // Follows every transfer for this payer through link, detail and document to its RNumber,
        // keeping distinct values.
        var documentNumbers = await _app.Db(db => db.Havalehs.Where(h => h.HesabId == payer)
            .Join(db.AccDocumentHavalehs, h => h.ID, l => l.HavalaId, (h, l) => l.AccDocumentId)
            .Join(db.AccDocumentDetails, id => id, d => d.ID, (id, d) => d.AccDocumentID)
            .Join(db.AccDocuments, id => id, d => d.ID, (id, d) => d.RNumber).Distinct().ToListAsync());
        // Four distinct receipt numbers and five distinct document numbers (the first submit plus
        // four) show no two submits shared a number.
        Assert.Equal(4, numbers.Distinct().Count());
        Assert.Equal(5, documentNumbers.Count);
    }

    [Fact]
    public async Task Next_receipt_number_is_highest_received_plus_one()
    {
        // The ?? 0 covers an empty Havalehs table, where MaxAsync over int? yields null.
        var highest = await _app.Db(db => db.Havalehs.MaxAsync(h => (int?)h.ShomareGhabz)) ?? 0;
        // Expecting highest + 41 means the type 2 row at +40 counts, while the type 1 row at +90,
        // though higher, must be ignored.
        await _app.Add(new Havaleh { HavalehType = 2, ShomareGhabz = highest + 40 });
        await _app.Add(new Havaleh { HavalehType = 1, ShomareGhabz = highest + 90 });

        var json = await TestApp.Json(await _app.Client(1).GetAsync("api/ReceiptTransfer/GetNextReceiptNumber"));

        Assert.Equal(highest + 41, json.GetProperty("data").GetProperty("nextReceiptNumber").GetInt32());
    }

    [Fact]
    public async Task Missing_transfer_number_and_closed_year_answer_400_and_write_nothing()
    {
        var (payer, bank, _) = await BankAndPayer();
        var client = _app.Client(7);
        // The first request runs while an open year (state 1) exists. The second runs after a year
        // with state 0 is added and must get the closed-year message.
        await _app.OpenFinancialYear();
        var noNumber = await client.PostAsJsonAsync("api/ReceiptTransfer/Submit", new
        {
            payerAccountId = payer, bankAccountId = bank, receiptDate = "1405/09/22", amount = 10m
        });
        await _app.OpenFinancialYear(state: 0);
        var closed = await client.PostAsJsonAsync("api/ReceiptTransfer/Submit", new
        {
            payerAccountId = payer, bankAccountId = bank, transferNumber = "1", receiptDate = "1405/09/22", amount = 10m
        });

        Assert.Equal(HttpStatusCode.BadRequest, noNumber.StatusCode);
        Assert.Equal("شماره حواله الزامی است", (await TestApp.Json(noNumber)).GetProperty("message").GetString());
        Assert.Equal(HttpStatusCode.BadRequest, closed.StatusCode);
        Assert.Equal("سال مالی بسته می باشد.", (await TestApp.Json(closed)).GetProperty("message").GetString());
        // Neither rejected request may leave a transfer row for this payer.
        Assert.False(await _app.Db(db => db.Havalehs.AnyAsync(h => h.HesabId == payer)));
    }
}
