/*
 * Serves read-only lookups for an invoice screen: customers from a stored procedure limited to the
 * caller's user group, the next invoice, row and daily order numbers computed as the stored
 * maximum plus one, discount types, and product lists. Both product methods follow the same path.
 * They load product rows with a price, load unit rows, pick one unit per product, and map to DTOs
 * sorted by name, with negative supply shown as zero. The user-scoped methods depend on the
 * resolvers: customers need a resolved user group, and the per-user price type setting decides
 * which price is preferred.
 */
using Application.Common.Exceptions;
using Application.Common.Models;
using Application.Common.Services.IdentityManager;
using Application.Common.Services.InvoiceDocumentManager;
using Domain.Entities.Views;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.InvoiceDocumentManager;

public class InvoiceLookupService : IInvoiceLookupService
{
    private readonly IQueryContext _context;
    private readonly IUserGroupResolverService _userGroupResolverService;
    private readonly ISettingListResolverService _settingListResolverService;

    public InvoiceLookupService(
        IQueryContext context,
        IUserGroupResolverService userGroupResolverService,
        ISettingListResolverService settingListResolverService)
    {
        _context = context;
        _userGroupResolverService = userGroupResolverService;
        _settingListResolverService = settingListResolverService;
    }

    /// <summary>
    /// A null user group throws a BusinessRuleException with status 400 before any database query
    /// runs. A null FullName becomes an empty name, and Phone is always empty.
    /// </summary>
    public async Task<List<CustomerListItemDto>> GetCustomersAsync(int userId)
    {
        var userGroup = await _userGroupResolverService.GetUserGroupIdAsync(userId);
        if (userGroup == null)
            throw new BusinessRuleException("گروه کاربری برای کاربر لاگین‌شده یافت نشد.", 400);

        // FromSqlInterpolated sends each interpolated value as a database parameter. Sorting and
        // mapping happen in memory after ToListAsync, because EF Core cannot compose further LINQ
        // over an EXEC statement.
        var customers = await _context
            .FromSqlInterpolated<HesabView>(
                $@"
                    EXEC dbo._Select_HesabView
                        @UserGroup = {userGroup.Value},
                        @Name = {""},
                        @Code = {""},
                        @IsVisible = {true},
                        @TypeID = {-1}")
            .AsNoTracking()
            .ToListAsync();

        return customers
            .OrderBy(r => r.FullName)
            .Select(r => new CustomerListItemDto
            {
                Id = r.ID,
                Name = r.FullName ?? "",
                Phone = ""
            })
            .ToList();
    }

    /// <summary>
    /// Number is converted to int before taking the maximum, so the comparison is numeric: stored
    /// "7" and "12" give 12 and the result is 13, where a string maximum would pick "7". The
    /// nullable cast makes an empty table yield null, so the first number is 1.
    /// </summary>
    public async Task<int> GetNextInvoiceNumberAsync()
    {
        var maxNumber = await _context.Set<Domain.Entities.Factor>()
            .MaxAsync(f => (int?)Convert.ToInt32(f.Number));

        return (maxNumber ?? 0) + 1;
    }

    /// <summary>
    /// Row is nullable, so an empty table gives null and the result is 1; a maximum of 41 gives 42.
    /// </summary>
    public async Task<int> GetNextRowNumberAsync()
    {
        var maxRow = await _context.Set<Domain.Entities.Factor>()
            .MaxAsync(f => f.Row);

        return maxRow == null ? 1 : maxRow.Value + 1;
    }

    /// <summary>
    /// Only factors whose Date string equals todayJalali are counted, so the numbering restarts
    /// each day and the argument must match the stored date format exactly. If today's orders hold
    /// 3 and 5 the result is 6; with none today it is 1.
    /// </summary>
    public async Task<int> GetNextSefareshNumberAsync(string todayJalali)
    {
        var max = await _context.Set<Domain.Entities.FactorFast>()
            .Join(_context.Set<Domain.Entities.Factor>(),
                  ff => ff.FactorID,
                  f => f.Id,
                  (ff, f) => new { ff, f })
            .Where(x => x.f.Date == todayJalali)
            .MaxAsync(x => (int?)x.ff.SefareshNumber);

        return (max ?? 0) + 1;
    }

    public async Task<List<ProductListItemDto>> GetProductsAsync()
    {
        // این مسیر state سراسری (GroupKala/PriceTypeId تنظیمات) را نمی‌خواند.
        var products = await (
                from kv in _context.Set<KalaView>()
                join kps in _context.Set<KalaPriceShowView>() on kv.ID equals kps.ID into kpsGroup
                from kps in kpsGroup.DefaultIfEmpty()
                select new
                {
                    kv.ID,
                    kv.Code,
                    kv.Name,
                    kv.UnitName,
                    kv.Supply,
                    ShowPrice = kps != null ? kps.PriceForush : null
                })
            .Distinct()
            .AsNoTracking()
            .ToListAsync();

        // Unit rows are loaded for every product in the view, then narrowed in memory to the IDs
        // collected here. A null or non-positive RatioMaster is treated as 1, so 0 gives 1 and 12
        // stays 12.
        var ids = products.Select(r => r.ID).ToHashSet();
        var units = await _context.Set<KalaUnitView>()
            .AsNoTracking()
            .Select(u => new
            {
                u.KalaID,
                UnitId = u.UnitID,
                Name = u.Name,
                Ratio = (u.RatioMaster ?? 0) <= 0 ? 1 : u.RatioMaster!.Value,
                IsDefault = u.IsDefultUnit == 1
            })
            .ToListAsync();
        // For each product, a unit flagged as default wins, because true sorts first under
        // descending order. Otherwise the lowest UnitId wins: units 5 and 3 with no default pick
        // 3.
        var defaultUnitByProduct = units
            .Where(u => ids.Contains(u.KalaID))
            .GroupBy(u => u.KalaID)
            .ToDictionary(g => g.Key,
                g => g.OrderByDescending(u => u.IsDefault).ThenBy(u => u.UnitId).FirstOrDefault());

        return products
            .Select(r =>
            {
                // A supply of -4 becomes 0, giving Stock false and StockQty 0. Without a unit row
                // the ratio is 1, and the unit name falls back to the view's UnitName, then to an
                // empty string.
                var supply = r.Supply ?? 0;
                if (supply < 0) supply = 0;
                defaultUnitByProduct.TryGetValue(r.ID, out var unit);
                var ratio = unit?.Ratio ?? 1m;
                return new ProductListItemDto
                {
                    Id = r.ID,
                    Code = r.Code ?? "",
                    Name = r.Name ?? "",
                    Unit = unit?.Name ?? r.UnitName ?? "",
                    Stock = supply > 0,
                    StockQty = supply,
                    Price = r.ShowPrice ?? 0,
                    SelectedUnitId = unit?.UnitId,
                    SelectedUnitRatio = ratio
                };
            })
            .OrderBy(x => x.Name)
            .ToList();
    }

    /// <summary>
    /// Returns entries with Type 2 and IsFactor true, ordered by Id. A null name becomes empty, and
    /// null ExtraSign or IsChangeDiscount become false.
    /// </summary>
    public async Task<List<DiscountTypeListItemDto>> GetDiscountTypesAsync()
    {
        return await _context.Set<Domain.Entities.TypeExtraFactorEntity>()
            .Where(t => t.Type == 2 && t.IsFactor == true)
            .OrderBy(t => t.Id)
            .Select(t => new DiscountTypeListItemDto
            {
                Id = t.Id,
                HesabId = t.HesabId,
                Name = t.Name ?? "",
                ExtraSign = t.ExtraSign ?? false,
                DefaultDiscount = t.DefaultDiscount,
                IsChangeDiscount = t.IsChangeDiscount ?? false
            })
            .AsNoTracking()
            .ToListAsync();
    }

    /// <summary>
    /// Restricts the list to one product group. It reads the user's PriceTypeId setting to choose
    /// which price is shown.
    /// </summary>
    public async Task<List<ProductListItemDto>> GetProductsAsync(int groupKalaId, int currentUserId)
    {
        var priceTypeSetting = await _settingListResolverService
            .GetSettingItemValueAsync("PriceTypeId", currentUserId);
        // int.TryParse returns false for a null or non-numeric setting, which leaves priceTypeId
        // null and disables the preferred-price path.
        int? priceTypeId = int.TryParse(priceTypeSetting, out var parsedPriceTypeId) ? parsedPriceTypeId : null;

        var products = await _context.Set<KalaView>()
            .Where(kv => kv.KalaGroupID == groupKalaId)
            .Select(kv => new
            {
                kv.ID,
                kv.Code,
                kv.Name,
                kv.UnitName,
                kv.Supply,
                DefPrice = kv.PriceRecords
                    .Where(kps => kps.PriceID == priceTypeId)
                    .Select(kps => kps.PriceForush)
                    .FirstOrDefault(),
                ShowPrice = kv.PriceRecords
                    .Select(kps => kps.PriceForush)
                    .FirstOrDefault()
            })
            .Distinct()
            .AsNoTracking()
            .ToListAsync();

        var ids = products.Select(r => r.ID).ToHashSet();
        var units = await _context.Set<KalaUnitView>()
            .AsNoTracking()
            .Select(u => new
            {
                u.KalaID,
                UnitId = u.UnitID,
                Name = u.Name,
                Ratio = (u.RatioMaster ?? 0) <= 0 ? 1 : u.RatioMaster!.Value,
                IsDefault = u.IsDefultUnit == 1
            })
            .ToListAsync();
        var defaultUnitByProduct = units
            .Where(u => ids.Contains(u.KalaID))
            .GroupBy(u => u.KalaID)
            .ToDictionary(g => g.Key,
                g => g.OrderByDescending(u => u.IsDefault).ThenBy(u => u.UnitId).FirstOrDefault());

        return products
            .Select(r =>
            {
                var supply = r.Supply ?? 0;
                if (supply < 0) supply = 0;
                var stock = supply > 0;
                // When a price type is set, its price is used, falling back to any price and then
                // 0. With setting "3", a product with no type-3 price but another price of 1500
                // shows 1500. Without a setting, only the general price or 0 is used.
                var price = priceTypeId != null
                    ? (r.DefPrice ?? r.ShowPrice ?? 0)
                    : (r.ShowPrice ?? 0);
                defaultUnitByProduct.TryGetValue(r.ID, out var unit);
                var ratio = unit?.Ratio ?? 1m;

                return new ProductListItemDto
                {
                    Id = r.ID,
                    Code = r.Code ?? "",
                    Name = r.Name ?? "",
                    Unit = unit?.Name ?? r.UnitName ?? "",
                    Stock = stock,
                    StockQty = supply,
                    Price = price,
                    SelectedUnitId = unit?.UnitId,
                    SelectedUnitRatio = ratio
                };
            })
            .OrderBy(x => x.Name)
            .ToList();
    }
}
