/*
 * Looks up a product profile by barcode or by id through read-only queries and returns a flat
 * result with stock, price and unit options. The barcode lookup trims its input, picks one
 * matching ID and then hands off to the id lookup. The id lookup joins the price view, clamps the
 * stock value and loads the unit rows in a second query.
 */
using Application.Common.Models;
using Application.Common.Services.ProductProfileManager;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.ProductProfileManager;

/// <summary>بارکد → یک کدرقم (کد کالا) از KalaView؛ اطلاعات از Kala + KalaPriceShow + KalaUnit.</summary>
public class ProductProfileService : IProductProfileService
{
    private readonly DataContext _context;

    public ProductProfileService(DataContext context)
    {
        _context = context;
    }

    public async Task<ProductProfileDto?> GetProductByBarcodeAsync(string barcode)
    {
        barcode = (barcode ?? "").Trim();
        if (barcode.Length == 0)
            return null;

        // When several rows share a barcode, ordering by ID makes the lowest ID win; for example,
        // IDs 7 and 3 yield 3.
        int? id = await _context.KalaViews
            .AsNoTracking()
            .Where(k => k.BarCode == barcode)
            .OrderBy(k => k.ID)
            .Select(k => (int?)k.ID)
            .FirstOrDefaultAsync();

        if (id is null)
            return null;

        return await GetProductAsync(id.Value);
    }

    public async Task<ProductProfileDto?> GetProductAsync(int id)
    {
        // The GroupJoin with DefaultIfEmpty acts as a left join, so a product with no price row
        // still comes back with a null price, which later becomes 0.
        var row = await _context.KalaViews
            .AsNoTracking()
            .Where(kv => kv.ID == id)
            .GroupJoin(
                _context.KalaPriceShowViews.AsNoTracking(),
                kv => kv.ID,
                kpv => kpv.ID,
                (kv, kpvGroup) => new { kv, kpvGroup })
            .SelectMany(
                x => x.kpvGroup.DefaultIfEmpty(),
                (x, kpv) => new
                {
                    x.kv.ID,
                    x.kv.Code,
                    x.kv.Name,
                    x.kv.UnitName,
                    x.kv.Supply,
                    x.kv.BarCode,
                    PriceForush = kpv != null ? kpv.PriceForush : null
                })
            .FirstOrDefaultAsync();

        if (row is null)
            return null;

        // Missing or negative supply becomes 0; for example, -4 gives StockQty 0 and Stock false.
        decimal stock = row.Supply ?? 0;
        if (stock < 0)
            stock = 0;

        // Rows flagged as the default unit sort first, then the rest by unit id, and a missing or
        // non-positive ratio is read as 1.
        List<ProductUnitItemDto> unitOptions = await _context.KalaUnitViews
            .AsNoTracking()
            .Where(u => u.KalaID == id)
            .OrderByDescending(u => u.IsDefultUnit)
            .ThenBy(u => u.UnitID)
            .Select(u => new ProductUnitItemDto
            {
                UnitId = u.UnitID,
                Name = u.Name ?? "",
                Ratio = (u.RatioMaster ?? 0m) <= 0 ? 1m : u.RatioMaster!.Value,
                IsDefault = u.IsDefultUnit == 1
            })
            .ToListAsync();

        return new ProductProfileDto
        {
            Id = row.ID,
            Code = row.Code ?? "",
            Name = row.Name ?? "",
            Unit = row.UnitName ?? "",
            Barcode = (row.BarCode ?? "").Trim(),
            Stock = stock > 0,
            StockQty = stock,
            Price = row.PriceForush ?? 0,
            Units = unitOptions
        };
    }
}
