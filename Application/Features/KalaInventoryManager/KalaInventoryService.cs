/*
 * Serves the inventory page with its categories and item list. Categories use the same
 * GroupListFast filter as the invoice page. Items are read directly from KalaPriceShowViews, so
 * supply and price come from that view rather than from a local calculation, and the list can be
 * narrowed to one group.
 */
using Application.Common.Models;
using Application.Common.Services.KalaInventoryManager;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.KalaInventoryManager
{
    public class KalaInventoryService : IKalaInventoryService
    {
        private readonly DataContext _context;

        public KalaInventoryService(DataContext context)
        {
            _context = context;
        }

        /// <summary>
        /// دریافت دسته‌های موجودی: گروه‌های کالایی که در تنظیمات GroupListFast ثبت شده‌اند.
        /// </summary>
        public async Task<List<KalaInventoryCategoryDto>> GetCategoriesAsync()
        {
            // Only groups referenced by a GroupListFast setting row are returned, in ID order,
            // with null texts turned into empty strings.
            return await _context.GroupKalas
                .AsNoTracking()
                .Where(g => _context.SettingListViews.Any(s =>
                    s.KSetProperties == "GroupListFast" && s.ListId == g.ID))
                .OrderBy(g => g.ID)
                .Select(g => new KalaInventoryCategoryDto
                {
                    Id = g.ID,
                    Code = g.Code ?? "",
                    Name = g.Name ?? ""
                })
                .ToListAsync();
        }

        /// <summary>
        /// دریافت لیست کالاها برای صفحه موجودی. از KalaPriceShowViews زنده (بدون مقدار ثابت).
        /// </summary>
        public async Task<List<KalaInventoryItemDto>> GetKalaInventoryAsync(int? groupKalaId)
        {
            var kalaQuery = _context.KalaPriceShowViews.AsNoTracking().AsQueryable();
            if (groupKalaId.HasValue)
            {
                // The inner join to KalaGroups keeps only items in the requested group; any repeat
                // rows it creates are removed later by Distinct.
                kalaQuery = kalaQuery
                    .Join(_context.KalaGroups, kpv => kpv.ID, kg => kg.KalaID,
                        (kpv, kg) => new { kpv, kg })
                    .Where(x => x.kg.GroupKalaID == groupKalaId.Value)
                    .Select(x => x.kpv);
            }
            // Null supply and price become 0, and null texts become empty strings. Distinct works
            // on the six projected fields, so only rows equal in all of them merge, and the result
            // is then ordered by Code.
            return await kalaQuery
                .Select(kpv => new KalaInventoryItemDto
                {
                    Id = kpv.ID,
                    Code = kpv.Code ?? "",
                    Name = kpv.Name ?? "",
                    TechnicalCode = kpv.TechnicalCode ?? "",
                    Supply = kpv.Supply ?? 0,
                    PriceForush = kpv.PriceForush ?? 0
                })
                .Distinct()
                .OrderBy(x => x.Code)
                .ToListAsync();
        }
    }
}
