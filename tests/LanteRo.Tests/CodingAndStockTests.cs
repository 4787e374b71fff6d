/*
 * Integration tests that call the controllers over HTTP through the shared TestApp and read
 * data.result from the response envelope. One test checks that coding items are narrowed by
 * category and that, without a category, items of all categories are listed. The other writes
 * groups, GroupListFast setting rows, products, prices and a group link to the database, then
 * checks which groups are offered and which products each stock query returns.
 */
using System.Text.Json;
using Domain.Entities;
using Domain.Entities.Kala;
using Xunit;

namespace LanteRo.Tests;

public class CodingAndStockTests
{
    private readonly TestApp _app = TestApp.Instance;

    /// <summary>
    /// GETs url with the client from Client(1) and returns data.result as a list of JSON elements;
    /// the assertions read camelCase property names.
    /// </summary>
    private async Task<List<JsonElement>> Result(string url)
        => (await TestApp.Json(await _app.Client(1).GetAsync(url))).GetProperty("data").GetProperty("result").EnumerateArray().ToList();

    [Fact]
    public async Task Coding_items_of_one_category_and_of_all()
    {
        var units = (await _app.Add(new CodingCategory { Name = "واحدها" })).ID;
        var colors = (await _app.Add(new CodingCategory { Name = "رنگ‌ها" })).ID;
        await _app.Add(new Coding { CodingCategoryId = units, Code = "U1", Name = "عدد" });
        await _app.Add(new Coding { CodingCategoryId = colors, Code = "C1", Name = "قرمز" });

        var ofUnits = await Result($"api/Coding/GetItems?categoryId={units}");
        var all = await Result("api/Coding/GetItems");

        // The filtered call must return exactly the units item; the unfiltered one is checked with
        // Contains, which allows rows beyond these two.
        Assert.Equal(["عدد"], ofUnits.Select(i => i.GetProperty("name").GetString()));
        Assert.Contains(all, i => i.GetProperty("name").GetString() == "قرمز");
        Assert.Contains(all, i => i.GetProperty("name").GetString() == "عدد");
    }

    [Fact]
    public async Task Stock_groups_come_from_the_GroupListFast_setting_once_each_and_narrow_the_items()
    {
        var listed = await _app.Insert($"INSERT INTO dbo.\"GroupKala\" (\"Code\", \"Name\") VALUES ('G1', 'لبنیات') RETURNING \"ID\" AS \"Value\"");
        var unlisted = await _app.Insert($"INSERT INTO dbo.\"GroupKala\" (\"Code\", \"Name\") VALUES ('G2', 'نوشیدنی') RETURNING \"ID\" AS \"Value\"");
        // One general row (UserID null) and one for user 3 both list the first group; the second
        // group is listed by none.
        foreach (var user in new int?[] { null, 3 })
            await _app.Insert($"INSERT INTO dbo.\"SettingList\" (\"KSetProperties\", \"UserID\", \"ListId\") VALUES ('GroupListFast', {user}, {listed}) RETURNING \"ID\" AS \"Value\"");
        var milk = await _app.Insert($"INSERT INTO dbo.\"Kala\" (\"Code\", \"Name\", \"Supply\") VALUES ('M1', 'شیر', 5) RETURNING \"ID\" AS \"Value\"");
        var juice = await _app.Insert($"INSERT INTO dbo.\"Kala\" (\"Code\", \"Name\", \"Supply\") VALUES ('J1', 'آبمیوه', 2) RETURNING \"ID\" AS \"Value\"");
        // Both products get a sale price under PriceID 1.
        foreach (var kala in new[] { milk, juice })
            await _app.Insert($"INSERT INTO dbo.\"KalaPrice\" (\"KalaID\", \"PriceID\", \"PriceForush\") VALUES ({kala}, 1, 10) RETURNING \"KalaID\" AS \"Value\"");
        // Only milk is linked to the listed group; juice belongs to no group.
        await _app.Add(new KalaGroups { GroupKalaID = listed, KalaID = milk });

        var groups = (await Result("api/KalaInventory/GetCategories")).Select(g => g.GetProperty("id").GetInt32()).ToList();
        var ofGroup = await Result($"api/KalaInventory/GetItems?groupKalaId={listed}");
        var all = (await Result("api/KalaInventory/GetItems")).Select(i => i.GetProperty("id").GetInt32()).ToList();

        // Assert.Single with an expected value requires exactly one occurrence of listed, so the
        // two setting rows must not yield the group twice.
        Assert.Single(groups, listed);
        Assert.DoesNotContain(unlisted, groups);
        Assert.Equal([milk], ofGroup.Select(i => i.GetProperty("id").GetInt32()));
        // The supply is the 5 inserted for milk.
        Assert.Equal(5m, ofGroup[0].GetProperty("supply").GetDecimal());
        Assert.Contains(milk, all);
        Assert.Contains(juice, all);
    }
}
