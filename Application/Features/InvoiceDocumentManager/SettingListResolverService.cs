/*
 * Resolves invoice-related settings through IQueryContext. Settings are looked up for the user
 * first, then in global rows where UserID is null. Other methods find a product's default unit,
 * its conversion ratio and the latest financial year.
 */
using Application.Common.Enums;
using Application.Common.Models;
using Application.Common.Services.InvoiceDocumentManager;
using Domain.Entities;
using Domain.Entities.Views;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.InvoiceDocumentManager;

public class SettingListResolverService(IQueryContext context) : ISettingListResolverService
{
    public async Task<int?> GetDefaultSettingListIdAsync(string kSetProperties, int userId)
    {
        // Reads the user's rows and the global rows together in one query; the choice between them
        // is made in memory below.
        var allRows = await context.Set<SettingListView>()
            .Where(s => s.KSetProperties == kSetProperties
                     && (s.UserID == userId || s.UserID == null))
            .Select(s => new { s.UserID, ListId = (long?)s.ListId })
            .ToListAsync();

        // Picks the user's smallest positive list ID. For user rows with 0, 7 and 3 this gives 3;
        // null and non-positive IDs are ignored.
        var result = allRows
            .Where(r => r.UserID == userId && r.ListId.HasValue && r.ListId.Value > 0)
            .OrderBy(r => r.ListId)
            .Select(r => r.ListId)
            .FirstOrDefault();

        if (result.HasValue) return (int)result.Value;

        // Reached only when the user has no positive ID; the smallest positive global ID applies,
        // else the result is null.
        var globalResult = allRows
            .Where(r => r.UserID == null && r.ListId.HasValue && r.ListId.Value > 0)
            .OrderBy(r => r.ListId)
            .Select(r => r.ListId)
            .FirstOrDefault();

        return globalResult.HasValue ? (int)globalResult.Value : null;
    }

    public async Task<string> GetSettingItemValueAsync(string kSetProperties, int userId)
    {
        // A user row wins even if its value is empty. Without ordering, which of several matching
        // rows comes back is not fixed.
        var perUser = await context.Set<SettingView>()
            .Where(s => s.KSetProperties == kSetProperties && s.UserID == userId)
            .FirstOrDefaultAsync();
        if (perUser is not null) return perUser.PropertyValue;

        var global = await context.Set<SettingView>()
            .Where(s => s.KSetProperties == kSetProperties && s.UserID == null)
            .FirstOrDefaultAsync();
        // An empty string, not null, means neither a user row nor a global row exists.
        return global is not null ? global.PropertyValue : "";
    }

    public async Task<int?> GetDefaultUnitIdAsync(int kalaId)
    {
        // Null when the product has no unit flagged with IsDefultUnit == 1.
        return await context.Set<KalaUnitView>()
            .Where(k => k.KalaID == kalaId && k.IsDefultUnit == 1)
            .Select(k => (int?)k.UnitID)
            .FirstOrDefaultAsync();
    }

    public async Task<int?> ResolveUnitIdAsync(int? requestedUnitId, int kalaId)
    {
        // A lifted comparison: null, zero and negative IDs are all false here, so they fall back
        // to the product's default unit.
        if (requestedUnitId > 0)
            return requestedUnitId;

        return await GetDefaultUnitIdAsync(kalaId);
    }

    public async Task<int> GetLatestFinancialYearIdAsync()
    {
        // Max over a non-nullable int throws InvalidOperationException when no financial year
        // exists.
        return await context.Set<FinancialYear>().MaxAsync(f => f.ID);
    }

    public async Task<FinancialYearItemDto?> GetLatestFinancialYearAsync()
    {
        // FirstAsync throws on an empty table. A null State maps to enum value 1, and null dates
        // become empty strings.
        return await context.Set<FinancialYear>()
            .Select(d => new FinancialYearItemDto
            {
                Id = d.ID,
                EndDate = d.EndDate ?? "",
                StartDate = d.StartDate ?? "",
                State = (FinancialYearState)(d.State ?? 1)
            })
            .OrderByDescending(d => d.Id)
            .FirstAsync();
    }

    public async Task<decimal?> GetUnitRatioAsync(int unitId)
    {
        // Takes the ratio from the first view row with this unit ID; null when none matches.
        return await context.Set<KalaUnitView>()
            .Where(k => k.UnitID == unitId)
            .Select(k => k.RatioMaster)
            .FirstOrDefaultAsync();
    }
}
