using System.Net.Http.Json;
using System.Text.Json;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanteRo.Tests;

/// <summary>
/// The program as it starts (Development: the stand-in database of stubs/database), with helpers
/// to insert rows and to call the API as a user of the desktop program.
/// </summary>
public class TestApp : WebApplicationFactory<Program>
{
    private static readonly Lazy<TestApp> Shared = new(() => new TestApp());
    public static TestApp Instance => Shared.Value;

    public HttpClient Client(int currentUser)
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Add("CurrentUser", currentUser.ToString());
        return client;
    }

    /// <summary>Runs work on a DataContext of its own scope.</summary>
    public async Task<T> Db<T>(Func<DataContext, Task<T>> work)
    {
        using var scope = Services.CreateScope();
        return await work(scope.ServiceProvider.GetRequiredService<DataContext>());
    }

    /// <summary>Runs an INSERT ... RETURNING "ID" AS "Value" and gives the new id.</summary>
    public Task<int> Insert(FormattableString sql)
        => Db(async db => (await db.Database.SqlQuery<int>(sql).ToListAsync()).Single());

    public Task<T> Add<T>(T entity) where T : class
        => Db(async db => { db.Add(entity); await db.SaveChangesAsync(); return entity; });

    public Task<int> OpenFinancialYear(int state = 1)
        => Add(new FinancialYear { StartDate = "1405/01/01", EndDate = "1405/12/29", State = state }).ContinueWith(t => t.Result.ID);

    public Task<int> Hesab(string name) => Insert($"INSERT INTO dbo.\"Hesab\" (\"FullName\") VALUES ({name}) RETURNING \"ID\" AS \"Value\"");

    public static async Task<JsonElement> Json(HttpResponseMessage response)
        => await response.Content.ReadFromJsonAsync<JsonElement>();
}
