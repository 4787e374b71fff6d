/*
 * Checks the ledger detail endpoint for one account. Rows from several financial years come back
 * sorted by date, each with a running balance, plus debit and credit totals. The endpoint can be
 * narrowed by financial year or by a date range. Post writes a document with a single detail row,
 * and Detail unwraps the response for user 1.
 */
using System.Text.Json;
using Domain.Entities;
using Xunit;

namespace LanteRo.Tests;

public class LedgerTests
{
    private readonly TestApp _app = TestApp.Instance;

    /// <summary>
    /// Post creates one document in the given year with one detail row for the account; credit sets
    /// SignBestan, otherwise the row is a debit.
    /// </summary>
    private async Task Post(int account, int year, string date, int number, decimal price, bool credit)
    {
        var document = await _app.Add(new AccDocument { FinancialYearId = year, RDate = date, RNumber = number, State = "F" });
        await _app.Add(new AccDocumentDetail { AccDocumentID = document.ID, HesabID = account, Price = price, SignBestan = credit, Description = $"سند {number}" });
    }

    private async Task<JsonElement> Detail(string query)
        => (await TestApp.Json(await _app.Client(1).GetAsync("api/Ledger/GetLedgerDetail?" + query))).GetProperty("data").GetProperty("result");

    [Fact]
    public async Task Detail_orders_rows_with_running_balance_and_filters_by_year_and_dates()
    {
        var account = await _app.Hesab("ریز حساب");
        var lastYear = await _app.OpenFinancialYear();
        var thisYear = await _app.OpenFinancialYear();
        // Rows are posted out of date order so the ordering assertion shows sorting by date, not
        // by insertion.
        await Post(account, thisYear, "1405/03/01", 2, 40, credit: true);
        await Post(account, thisYear, "1405/02/01", 1, 100, credit: false);
        await Post(account, lastYear, "1404/12/20", 3, 10, credit: false);

        var all = await Detail($"accountId={account}");
        var year = await Detail($"accountId={account}&financialYearId={thisYear}");
        // The range leaves out last year's row, which falls before dateFrom, and the later row,
        // which falls after dateTo.
        var range = await Detail($"accountId={account}&dateFrom=1405/01/01&dateTo=1405/02/30");
        // An account id of 0 is expected to give an empty row list, not an error.
        var unknown = await Detail("accountId=0");

        var rows = all.GetProperty("rows").EnumerateArray().ToList();
        Assert.Equal(["1404/12/20", "1405/02/01", "1405/03/01"], rows.Select(r => r.GetProperty("date").GetString()));
        // Running balance is debits less credits: 10, then 10 + 100 = 110, then 110 − 40 = 70.
        Assert.Equal([10m, 110m, 70m], rows.Select(r => r.GetProperty("balance").GetDecimal()));
        Assert.Equal((110m, 40m, 70m), (all.GetProperty("totalDebit").GetDecimal(), all.GetProperty("totalCredit").GetDecimal(), all.GetProperty("balance").GetDecimal()));
        Assert.Equal(2, year.GetProperty("rows").GetArrayLength());
        // Filtering to this year drops last year's 10, leaving 100 − 40 = 60.
        Assert.Equal(60m, year.GetProperty("balance").GetDecimal());
        Assert.Equal(["1405/02/01"], range.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("date").GetString()));
        Assert.Equal(0, unknown.GetProperty("rows").GetArrayLength());
    }
}
