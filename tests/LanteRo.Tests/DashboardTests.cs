/*
 * Checks the dashboard page and its API through the shared TestApp host. The root page must render
 * with its Persian title, labels and resource strings. The KPI endpoint's figures must move by
 * exactly the amounts implied by the rows the test inserts. The permission endpoint must answer
 * according to the user's group. Every test uses the same TestApp.Instance and its database, so
 * the KPI test compares readings taken before and after its inserts rather than absolute values.
 */
using System.Text.Json;
using Application.Common.Helpers;
using Domain.Entities;
using Xunit;

namespace LanteRo.Tests;

public class DashboardTests
{
    private readonly TestApp _app = TestApp.Instance;

    [Fact]
    public async Task Root_opens_the_dashboard_with_its_persian_strings()
    {
        // The root page gets the current user from the query string, while the API calls below
        // send it as the CurrentUser header set by TestApp.Client.
        var response = await _app.CreateClient().GetAsync("/?CurrentUser=1");
        var html = await response.Content.ReadAsStringAsync();

        response.EnsureSuccessStatusCode();
        Assert.Contains("<title>داشبورد</title>", html);
        Assert.Contains("ثبت فاکتور فروش", html);
        Assert.Contains("قبض دریافت", html);
        Assert.Contains("res.Dashboard_Notifications = \"اعلان‌ها\"", html);
    }

    /// <summary>
    /// Unwraps the data.result object of the KPI response for the given user; GetProperty throws if
    /// either level is absent.
    /// </summary>
    private async Task<JsonElement> Kpis(int user)
        => (await TestApp.Json(await _app.Client(user).GetAsync("api/Dashboard/GetKpis"))).GetProperty("data").GetProperty("result");

    [Fact]
    public async Task Kpis_count_the_rows_inserted()
    {
        var user = (await _app.Add(new AppUser { Name = "سارا" })).ID;
        var today = PersianDateHelper.ToJalaliDateString(DateTime.Now);
        var before = await Kpis(user);

        // With Supply 3 and the PriceForush of 1000 on the price row inserted next, the expected
        // inventoryValue delta is 3 × 1000 = 3000.
        var kala = await _app.Insert($"INSERT INTO dbo.\"Kala\" (\"Code\", \"Name\", \"Supply\") VALUES ('K1', 'کالا', 3) RETURNING \"ID\" AS \"Value\"");
        await _app.Insert($"INSERT INTO dbo.\"KalaPrice\" (\"KalaID\", \"PriceID\", \"PriceForush\") VALUES ({kala}, 1, 1000) RETURNING \"KalaID\" AS \"Value\"");
        // The two documents differ in both date and state, one dated today and one in an old year;
        // the expected deltas of one for todayTransactions and one for openDocuments rest on this
        // split.
        await _app.Add(new AccDocument { RDate = today, State = "T" });
        await _app.Add(new AccDocument { RDate = "1390/01/01", State = "F" });
        // Type 2 today (500) should add to monthlySales and type 1 today (200) to
        // monthlyPurchases, while the type 2 factor in an old year (900) must not count, giving
        // deltas of 500 and 200.
        await _app.Add(new Factor { Type = 2, FDate = today, TotalFactor = 500 });
        await _app.Add(new Factor { Type = 1, FDate = today, TotalFactor = 200 });
        await _app.Add(new Factor { Type = 2, FDate = "1390/01/01", TotalFactor = 900 });
        var after = await Kpis(user);

        // Subtracting the earlier reading cancels rows left by other tests, so only this test's
        // inserts show in each delta.
        decimal Delta(string name) => after.GetProperty(name).GetDecimal() - before.GetProperty(name).GetDecimal();
        Assert.Equal("سارا", after.GetProperty("userName").GetString());
        Assert.Equal(3000m, Delta("inventoryValue"));
        Assert.Equal(1m, Delta("totalProducts"));
        Assert.Equal(1m, Delta("todayTransactions"));
        Assert.Equal(500m, Delta("monthlySales"));
        Assert.Equal(200m, Delta("monthlyPurchases"));
        Assert.Equal(1m, Delta("openDocuments"));
    }

    [Fact]
    public async Task Permission_is_true_for_a_granted_group_and_false_without_a_group()
    {
        // Only group 41 receives the frmRezHesab grant below; the user created with no group is
        // expected to be refused.
        var granted = (await _app.Add(new AppUser { UserGroupID = 41 })).ID;
        var noGroup = (await _app.Add(new AppUser())).ID;
        await _app.Add(new UserGroupPermission { UserGroupID = 41, LatinName = "frmRezHesab", AddState = true });

        async Task<bool> Has(int user) => (await TestApp.Json(await _app.Client(user).GetAsync("api/Permission/HasPermission?latinName=frmRezHesab")))
            .GetProperty("data").GetProperty("result").GetBoolean();

        Assert.True(await Has(granted));
        Assert.False(await Has(noGroup));
    }
}
