using Application.Common.Models;

namespace Application.Common.Services.InvoicePageManager;

/// <summary>
/// سرویس واکشی کامپوننت‌های صفحه فاکتور از پایگاه داده.
/// </summary>
public interface IInvoicePageService
{
    /// <summary>
    /// واکشی لیست دسته‌بندی کالا (گروه‌های کالا).
    /// </summary>
    Task<List<CategoryListItemDto>> GetCategoriesAsync();

    /// <summary>
    /// واکشی لیست کالا — بر حسب دسترسی کاربر و اختیاری فیلتر بر حسب دسته‌بندی.
    /// </summary>
    /// <param name="groupKalaId">شماره دسته‌بندی کالا (GroupKalaMaster). در صورت null همهٔ کالاها.</param>
    /// <param name="currentUserId">شماره کاربر جاری (از RAD App به‌عنوان CurrentUser ارسال می‌شود).</param>
    Task<List<ProductListItemDto>> GetProductsAsync(int? groupKalaId, int currentUserId);
}
