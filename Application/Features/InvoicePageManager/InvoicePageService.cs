/*
 * Supplies the invoice page with its category list and its product list. Categories are GroupKala
 * rows that a GroupListFast entry in SettingListView points to. Products come from a raw SQL batch
 * that works out each item's stock and price and can narrow the list to one group. A second raw
 * query loads unit rows, and the two results are joined in memory so each product gets one default
 * unit and ratio. The final list is sorted by product name.
 */
using System.Data;
using Application.Common.Models;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.InvoicePageManager;
using Domain.Entities;
using Domain.Entities.Views;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.InvoicePageManager
{
    public class InvoicePageService : IInvoicePageService
    {
        private readonly DataContext _context;
        private readonly ISettingListResolverService _settingListResolverService;

        public InvoicePageService(
            DataContext context,
            ISettingListResolverService settingListResolverService)
        {
            _context = context;
            _settingListResolverService = settingListResolverService;
        }

        /// <summary>
        /// دسته‌های صفحه فاکتور: گروه‌های کالایی که در تنظیمات GroupListFast ثبت شده‌اند.
        /// </summary>
        public async Task<List<CategoryListItemDto>> GetCategoriesAsync()
        {
            // Groups are kept only if some SettingListView row with KSetProperties "GroupListFast"
            // has ListId equal to the group ID, so groups with no setting row never appear; null
            // Code or Name become empty strings.
            return await _context.Set<GroupKala>()
                .AsNoTracking()
                .Where(g => _context.Set<SettingListView>().Any(s =>
                    s.KSetProperties == "GroupListFast" && s.ListId == g.ID))
                .OrderBy(g => g.ID)
                .Select(g => new CategoryListItemDto
                {
                    Id = g.ID,
                    Code = g.Code ?? "",
                    Name = g.Name ?? ""
                })
                .ToListAsync();
        }

        /// <summary>
        /// کالاهای صفحه فاکتور با موجودی (منفی = صفر)، قیمت و واحد پیش‌فرض هر کالا.
        /// </summary>
        public async Task<List<ProductListItemDto>> GetProductsAsync(int? groupKalaId, int currentUserId)
        {
            // The batch drops any leftover #KalaInventoryItems before creating it, so CREATE TABLE
            // does not fail if the session already has that table. Supply is the per-item sum of
            // the GroupKalahSum columns with nulls read as 0, and a negative total is stored as 0;
            // for example, DocCount 10 and solded 12 give -2, stored as 0. Items with no
            // GroupKalahSum rows are dropped by the INNER JOIN. A DocAccount price whose ACCID
            // equals @p1 replaces Kala.PriceForush. A null @p0 returns every item; otherwise only
            // members of that KalaGroups group are returned.
            var items = await _context.Database
                .SqlQueryRaw<KalaInventoryItemDto>(@"
SET NOCOUNT ON;
IF OBJECT_ID(N'tempdb..#KalaInventoryItems') IS NOT NULL DROP TABLE #KalaInventoryItems;
CREATE TABLE #KalaInventoryItems (
    ID INT NOT NULL,
    Code NVARCHAR(50) NULL,
    Name NVARCHAR(200) NULL,
    TechnicalCode NVARCHAR(50) NULL,
    Supply DECIMAL(12,2) NULL,
    PriceForush DECIMAL(12,2) NULL
);

INSERT INTO #KalaInventoryItems (ID, Code, Name, TechnicalCode, Supply, PriceForush)
SELECT DISTINCT k.ID, k.Code, k.Name, k.TechnicalCode,
    CASE WHEN g.Supply IS NULL OR g.Supply < 0 THEN 0 ELSE g.Supply END AS Supply,
    ISNULL(a.PriceForush, k.PriceForush) AS PriceForush
FROM Kala k
INNER JOIN (
    SELECT gkh.KalaID,
           SUM(
               ISNULL(gkh.DocCount, 0)
               + ISNULL(gkh.soft, 0)
               - ISNULL(gkh.solded, 0)
               - ISNULL(gkh.FixedError, 0)
               + ISNULL(gkh.ifrm, 0)
               - ISNULL(gkh.ofrm, 0)
           ) AS Supply
    FROM dbo.GroupKalahSum gkh
    GROUP BY gkh.KalaID
) g ON g.KalaID = k.ID
LEFT JOIN DocAccount a ON a.KalaID = k.ID AND a.ACCID = @p1;

IF @p0 IS NULL
    SELECT ID AS Id, Code, Name, TechnicalCode, Supply, PriceForush FROM #KalaInventoryItems ORDER BY Code;
ELSE
    SELECT x.ID AS Id, x.Code, x.Name, x.TechnicalCode, x.Supply, x.PriceForush FROM #KalaInventoryItems x WHERE x.ID IN (SELECT KalaID FROM dbo.KalaGroups WHERE GroupKalaID = @p0) ORDER BY x.Code;
",
                    new SqlParameter("@p0", SqlDbType.Int) { Value = (object?)groupKalaId ?? DBNull.Value },
                    new SqlParameter("@p1", SqlDbType.Int) { Value = currentUserId })
                .ToListAsync();

            // All master, non-purchase unit rows are loaded for every item, not only the ones just
            // fetched. When UnitMaster has no matching row, the name falls back to the
            // alphabetically first dbo.Unit name with that Id.
            const string KalaUnitsSql = @"
SELECT
    u.Id,
    u.KalaID,
    u.UnitID,
    ISNULL(um.Name,
        (
            SELECT TOP (1) n2.Name
            FROM dbo.Unit n2
            WHERE n2.Id = u.UnitID
            ORDER BY n2.Name
        )
    ) AS Name,
    u.RatioBranches AS RatioMaster,
    ISNULL(u.IsDefultUnit, 0) AS IsDefultUnit
FROM dbo.KalaUnit u
LEFT JOIN dbo.UnitMaster um ON um.ID = u.UnitID
WHERE u.IsDefaultMaster = 1 AND u.IsRelatedPurches = 0
";

            var units = await _context.Database
                .SqlQueryRaw<KalaUnitView>(KalaUnitsSql)
                .ToListAsync();

            var ids = items.Select(x => x.Id).ToList();

            // Units are matched to the fetched items in memory. A null, zero or negative ratio
            // becomes 1, so 0 becomes 1 and 12 stays 12. A unit counts as default only when
            // IsDefultUnit is exactly 1.
            var productUnits = units
                .Where(u => ids.Contains(u.KalaID))
                .Select(u => new
                {
                    u.KalaID,
                    UnitId = u.UnitID,
                    u.Name,
                    Ratio = u.RatioMaster.GetValueOrDefault() <= 0m ? 1m : u.RatioMaster.GetValueOrDefault(),
                    IsDefault = (u.IsDefultUnit ?? 0) == 1
                })
                .ToList();

            // For each item, the flagged default unit wins and the lowest UnitId breaks ties. For
            // example, with units 3 and 5 and neither flagged, unit 3 is chosen; if 5 is flagged,
            // unit 5 is chosen.
            var defaultUnitByProduct = productUnits
                .GroupBy(u => u.KalaID)
                .ToDictionary(
                    g => g.Key,
                    g => g
                        .OrderByDescending(u => u.IsDefault)
                        .ThenBy(u => u.UnitId)
                        .FirstOrDefault());

            return items.Select(r =>
            {
                // This keeps displayed stock from going below zero, matching the clamp in SQL.
                var stock = r.Supply > 0 ? r.Supply : 0;
                // Items with no unit rows get an empty unit name, a ratio of 1 and a null
                // SelectedUnitId.
                defaultUnitByProduct.TryGetValue(r.Id, out var defUnit);
                var ratio = defUnit?.Ratio ?? 1m;
                var unitName = defUnit?.Name ?? "";
                // Stock is true only for a positive quantity. The sort by Name replaces the Code
                // order returned by SQL.
                return new ProductListItemDto
                {
                    Id = r.Id,
                    Code = r.Code ?? "",
                    Name = r.Name ?? "",
                    Unit = unitName,
                    Stock = stock > 0,
                    StockQty = stock,
                    Price = r.PriceForush,
                    SelectedUnitId = defUnit?.UnitId,
                    SelectedUnitRatio = ratio
                };
            }).OrderBy(x => x.Name).ToList();
        }

    }
}
