/*
 * Tests the receipt voucher API together with the account list and balance lookups.
 * UserWithDefaults makes a fresh user id and, for each setting name, an account registered in
 * SettingList for that user, which submit uses as its default accounts. The tests cover a
 * cash-and-cheque submit with its rows, cheque state and balanced document, and concurrent
 * numbering. They also cover a missing cash box, account visibility per user group, the sign of
 * balances, and deleting vouchers and transfers.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LanteRo.Tests;

public class ReceiptVoucherTests
{
    private readonly TestApp _app = TestApp.Instance;
    /// <summary>
    /// Shared counter starting at 9000; Interlocked.Increment gives each call a new id from 9001
    /// upward, so settings made for another user never apply.
    /// </summary>
    private static int _nextUser = 9000;

    /// <summary>A new user with a per-user default account for each setting name given.</summary>
    private async Task<int> UserWithDefaults(params string[] settings)
    {
        var user = Interlocked.Increment(ref _nextUser);
        foreach (var setting in settings)
        {
            var account = await _app.Hesab(setting);
            // The setting name doubles as the new account's FullName, and the SettingList row
            // binds setting, user and account together.
            await _app.Insert($"INSERT INTO dbo.\"SettingList\" (\"KSetProperties\", \"UserID\", \"ListId\") VALUES ({setting}, {user}, {account}) RETURNING \"ID\" AS \"Value\"");
        }
        return user;
    }

    /// <summary>
    /// A cheque is included only when its amount is above zero; otherwise the list is empty and the
    /// voucher is cash only.
    /// </summary>
    private static object Voucher(int payer, decimal cash, decimal cheque) => new
    {
        payerAccountId = payer, receiptDate = "1405/09/22", receiptTime = "10:30", cashAmount = cash,
        cheques = cheque > 0 ? new[] { new { bankName = "ملت", chequeNumber = "۱۲۳۴", dueDate = "1405/10/01", amount = cheque } } : []
    };

    [Fact]
    public async Task Submit_with_cash_and_cheque_writes_receipt_rows_and_a_balanced_document()
    {
        await _app.OpenFinancialYear();
        // Both defaults are registered because this voucher carries both cash and a cheque.
        var user = await UserWithDefaults("DefaultSandogh", "DefaultDaftarCheck");
        var payer = await _app.Hesab("مشتری قبض");
        var client = _app.Client(user);

        var response = await client.PostAsJsonAsync("api/ReceiptVoucher/Submit", Voucher(payer, 700, 300));

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var id = (await TestApp.Json(response)).GetProperty("data").GetProperty("result").GetProperty("id").GetInt32();
        var ghabz = await _app.Db(db => db.Ghabzs.SingleAsync(g => g.ID == id));
        // Ordering by Type puts the cash row before the cheque row (Type 2), which the [700, 300]
        // assertion depends on.
        var details = await _app.Db(db => db.GhabzDetails.Where(d => d.GhabzID == id).OrderBy(d => d.Type).ToListAsync());
        var cheque = details.Single(d => d.Type == 2);
        var state = await _app.Db(db => db.ChequeStateGhabzs.SingleAsync(c => c.GhabzDetailID == cheque.ID));
        var documentId = await _app.Db(db => db.AccDocumentFactorGhabzs.Where(l => l.GhabzID == id).Select(l => l.AccDocumentID).SingleAsync());
        var rows = await _app.Db(db => db.AccDocumentDetails.Where(d => d.AccDocumentID == documentId).ToListAsync());

        // The voucher price must be 700 cash + 300 cheque = 1000, and the header user must be
        // stored as CreatedUser.
        Assert.Equal((payer, 1000m, user), (ghabz.HesabId, ghabz.Price, ghabz.CreatedUser!.Value));
        Assert.Equal([700m, 300m], details.Select(d => d.Price));
        // The cheque number sent in Persian digits must be stored as "1234", and its first state
        // row must have state 1.
        Assert.Equal(("1234", 1), (cheque.ChequeNumber, state.State));
        Assert.Equal(3, rows.Count);
        // The three document rows must balance: credit sum equals debit sum.
        Assert.Equal(rows.Where(r => r.SignBestan).Sum(r => r.Price), rows.Where(r => !r.SignBestan).Sum(r => r.Price));
        var balance = await TestApp.Json(await client.GetAsync($"api/ReceiptTransfer/GetAccountBalance?accountId={payer}"));
        // Balance is debits less credits, so −1000 shows the payer's 1000 was posted as a credit.
        Assert.Equal(-1000m, balance.GetProperty("data").GetProperty("balance").GetDecimal());

        // Four cash-only vouchers of 50 for the same payer are submitted at once.
        var together = await Task.WhenAll(Enumerable.Range(0, 4).Select(_ => client.PostAsJsonAsync("api/ReceiptVoucher/Submit", Voucher(payer, 50, 0))));
        var numbers = await Task.WhenAll(together.Select(async r => (await TestApp.Json(r)).GetProperty("data").GetProperty("result").GetProperty("receiptNumber").GetInt32()));
        var documentNumbers = await _app.Db(db => db.Ghabzs.Where(g => g.HesabId == payer)
            .Join(db.AccDocumentFactorGhabzs, g => g.ID, l => l.GhabzID, (g, l) => l.AccDocumentID)
            .Join(db.AccDocuments, id => id, d => d.ID, (id, d) => d.RNumber).Distinct().ToListAsync());
        Assert.Equal(4, numbers.Distinct().Count());
        // Together with the first voucher, five documents must each have their own RNumber.
        Assert.Equal(5, documentNumbers.Count);
    }

    [Fact]
    public async Task Cash_without_a_default_cash_box_answers_400_and_writes_nothing()
    {
        await _app.OpenFinancialYear();
        // Only the cheque-book default is registered, so the cash part has no cash box to post to.
        var user = await UserWithDefaults("DefaultDaftarCheck");
        var payer = await _app.Hesab("بدون صندوق");

        var response = await _app.Client(user).PostAsJsonAsync("api/ReceiptVoucher/Submit", Voucher(payer, 500, 0));

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        // Only one word of the message is checked, so the rest of its wording can change.
        Assert.Contains("صندوق", (await TestApp.Json(response)).GetProperty("message").GetString());
        Assert.False(await _app.Db(db => db.Ghabzs.AnyAsync(g => g.HesabId == payer)));
    }

    [Fact]
    public async Task Accounts_follow_the_groups_AccountUser_rows_else_all_but_class_4()
    {
        var allowed = await _app.Hesab("مجاز");
        // Inserted with PClasId 4, the class the open group must not see.
        var classFour = await _app.Insert($"INSERT INTO dbo.\"Hesab\" (\"FullName\", \"PClasId\") VALUES ('کلاس ۴', 4) RETURNING \"ID\" AS \"Value\"");
        // Group 77 gets an AccountUser row and is limited to the accounts listed there; group 78
        // has none and sees every account except class 4.
        var limited = (await _app.Add(new AppUser { UserGroupID = 77 })).ID;
        var open = (await _app.Add(new AppUser { UserGroupID = 78 })).ID;
        await _app.Add(new AccountUser { UserGroupID = 77, HesabID = allowed });

        async Task<List<int>> Ids(int user) => (await TestApp.Json(await _app.Client(user).GetAsync("api/ReceiptVoucher/GetAccounts")))
            .GetProperty("data").GetProperty("result").EnumerateArray().Select(a => a.GetProperty("id").GetInt32()).ToList();

        Assert.Equal([allowed], await Ids(limited));
        var all = await Ids(open);
        Assert.Contains(allowed, all);
        Assert.DoesNotContain(classFour, all);
    }

    [Fact]
    public async Task Balance_is_debits_less_credits()
    {
        var account = await _app.Hesab("مانده");
        // Detail rows with no document are enough here: 100 debit − 30 credit = 70.
        await _app.Add(new AccDocumentDetail { HesabID = account, Price = 100, SignBestan = false });
        await _app.Add(new AccDocumentDetail { HesabID = account, Price = 30, SignBestan = true });

        var json = await TestApp.Json(await _app.Client(1).GetAsync($"api/ReceiptTransfer/GetAccountBalance?accountId={account}"));

        Assert.Equal(70m, json.GetProperty("data").GetProperty("balance").GetDecimal());
    }

    [Fact]
    public async Task Delete_removes_voucher_and_transfer_with_their_rows_and_unknown_id_is_404()
    {
        await _app.OpenFinancialYear();
        var user = await UserWithDefaults("DefaultSandogh");
        var payer = await _app.Hesab("حذف");
        var bankLedger = await _app.Hesab("بانک");
        // This bank row has no BankName, unlike the one in ReceiptTransferTests.
        var bank = await _app.Insert($"INSERT INTO dbo.\"HesabBankShakhsi\" (\"HesabID\", \"ControlNaghdinegiId\") VALUES ({bankLedger}, {bankLedger}) RETURNING \"ID\" AS \"Value\"");
        var client = _app.Client(user);
        var voucher = await TestApp.Json(await client.PostAsJsonAsync("api/ReceiptVoucher/Submit", Voucher(payer, 50, 0)));
        await client.PostAsJsonAsync("api/ReceiptTransfer/Submit", new { payerAccountId = payer, bankAccountId = bank, transferNumber = "9", receiptDate = "1405/09/22", amount = 20m });
        var ghabzId = voucher.GetProperty("data").GetProperty("result").GetProperty("id").GetInt32();
        var havalehId = await _app.Db(db => db.Havalehs.Where(h => h.HesabId == payer).Select(h => h.ID).SingleAsync());

        // user + 1 did not create the voucher, so its delete is expected to answer 404 before the
        // owner's delete succeeds.
        Assert.Equal(HttpStatusCode.NotFound, (await _app.Client(user + 1).DeleteAsync($"api/ReceiptVoucher/{ghabzId}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/ReceiptVoucher/{ghabzId}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/ReceiptTransfer/{havalehId}")).StatusCode);
        // Deleting the same transfer twice must answer 404 the second time.
        Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/ReceiptTransfer/{havalehId}")).StatusCode);

        Assert.False(await _app.Db(db => db.Ghabzs.AnyAsync(g => g.ID == ghabzId)));
        Assert.False(await _app.Db(db => db.GhabzDetails.AnyAsync(d => d.GhabzID == ghabzId)));
        Assert.False(await _app.Db(db => db.AccDocumentHavalehs.AnyAsync(l => l.HavalaId == havalehId)));
        // No detail rows may remain for the payer, so the rows of both documents were removed.
        Assert.False(await _app.Db(db => db.AccDocumentDetails.AnyAsync(d => d.HesabID == payer)));
    }
}
