using Application.Common.Models;

namespace Application.Common.Services.CodingManager;

/// <summary>
/// سرویس واکشی دسته‌بندی‌ها و آیتم‌های کدینگ از جدول Coding و CodingCategory.
/// </summary>
public interface ICodingService
{
    /// <summary>
    /// واکشی لیست دسته‌بندی‌های کدینگ.
    /// </summary>
    Task<List<CodingCategoryListItemDto>> GetCodingCategoriesAsync();

    /// <summary>
    /// واکشی آیتم‌های کدینگ بر اساس CodingCategoryId.
    /// اگر categoryId مشخص نشود، تمام آیتم‌های کدینگ برگردانده می‌شوند.
    /// </summary>
    Task<List<CodingListItemDto>> GetCodingListAsync(int? categoryId);
}
