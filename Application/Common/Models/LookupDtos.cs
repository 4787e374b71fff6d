/*
 * Read-only list and profile shapes for the lookup endpoints: financial years, categories, stock
 * items, products and units, customers, discount types, orders and coding. Most text fields start
 * empty instead of null. KalaInventoryItemDto keeps its text fields nullable.
 */
using Application.Common.Enums;

namespace Application.Common.Models;

public class FinancialYearItemDto
{
    public int Id { get; set; }
    /// <summary>
    /// StartDate and EndDate are strings, not DateTime values.
    /// </summary>
    public string StartDate { get; set; } = "";
    public string EndDate { get; set; } = "";
    /// <summary>
    /// This is the same FinancialYearState enum that ReceiptVoucherService.SubmitAsync checks for
    /// Close before recording a voucher.
    /// </summary>
    public FinancialYearState State { get; set; }
}

public class CategoryListItemDto
{
    public int Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}

public class KalaInventoryCategoryDto
{
    public int Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}

public class KalaInventoryItemDto
{
    public int Id { get; set; }
    /// <summary>
    /// Code, Name and TechnicalCode may be null here, unlike the other list items.
    /// </summary>
    public string? Code { get; set; }
    public string? Name { get; set; }
    public string? TechnicalCode { get; set; }
    public decimal Supply { get; set; }
    public decimal PriceForush { get; set; }
}

public class ProductListItemDto
{
    public int Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string Unit { get; set; } = "";
    public bool Stock { get; set; }
    public decimal StockQty { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// Nullable, so a product row can come without a selected unit.
    /// </summary>
    public int? SelectedUnitId { get; set; }
    public decimal SelectedUnitRatio { get; set; }
}

public class ProductUnitItemDto
{
    public int UnitId { get; set; }
    public string Name { get; set; } = "";
    public decimal Ratio { get; set; }
    public bool IsDefault { get; set; }
}

public class ProductProfileDto
{
    public int Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string Unit { get; set; } = "";
    public string Barcode { get; set; } = "";
    public bool Stock { get; set; }
    public decimal StockQty { get; set; }
    public decimal Price { get; set; }
    /// <summary>
    /// Units starts as an empty list. IsDefault on each ProductUnitItemDto marks the default unit
    /// among them.
    /// </summary>
    public List<ProductUnitItemDto> Units { get; set; } = [];
}

public class CustomerListItemDto
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string Phone { get; set; } = "";
}

public class DiscountTypeListItemDto
{
    public int Id { get; set; }
    /// <summary>
    /// HesabId and DefaultDiscount are both nullable, so a discount type may have neither.
    /// </summary>
    public int? HesabId { get; set; }
    public string Name { get; set; } = "";
    public bool ExtraSign { get; set; }
    public decimal? DefaultDiscount { get; set; }
    public bool IsChangeDiscount { get; set; }
}

public class OrderListItemDto
{
    public int Id { get; set; }
    public string Number { get; set; } = "";
    public string Date { get; set; } = "";
    public string Customer { get; set; } = "";
    /// <summary>
    /// A decimal, so it can hold a fractional total.
    /// </summary>
    public decimal ItemsCount { get; set; }
    public decimal Amount { get; set; }
    public string Status { get; set; } = "";
    public int? SefareshNumber { get; set; }
}

public class CodingCategoryListItemDto
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}

public class CodingListItemDto
{
    public int Id { get; set; }
    /// <summary>
    /// Holds the Id of a CodingCategoryListItemDto. GetCodingListAsync filters on this value.
    /// </summary>
    public int CategoryId { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}
