using Application.Common.Models;

namespace Application.Common.Services.InvoiceDocumentManager;

/// <summary>
/// واکشی مقادیر پیش‌فرض فاکتور از سمت سرور.
/// </summary>
public interface IInvoiceLookupService
{
    /// <summary>
    /// واکشی شماره فاکتور پیش‌فرض.
    /// </summary>
    Task<int> GetNextInvoiceNumberAsync();

    /// <summary>
    /// واکشی ردیف سند بعدی.
    /// </summary>
    Task<int> GetNextRowNumberAsync();

    /// <summary>
    /// todayJalali is a Jalali date passed as a string; its format is set by the implementation.
    /// </summary>
    Task<int> GetNextSefareshNumberAsync(string todayJalali);

    /// <summary>
    /// Takes userId, so the customer list can differ per user.
    /// </summary>
    Task<List<CustomerListItemDto>> GetCustomersAsync(int userId);

    Task<List<ProductListItemDto>> GetProductsAsync();

    /// <summary>
    /// واکشی انواع تخفیف از جدول DisCount.
    /// </summary>
    Task<List<DiscountTypeListItemDto>> GetDiscountTypesAsync();
}
