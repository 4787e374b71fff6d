using Application.Common.Models;

namespace Application.Common.Services.InvoiceDocumentManager;

/// <summary>
/// سرویس واکشی مقدار لیست تنظیمات پیش‌فرض برای RelSetting و SetKala.
/// </summary>
public interface ISettingListResolverService
{
    /// <summary>
    /// واکشی اولین مقدار ReltedTableID از RelSetting برای کاربر مشخص.
    /// </summary>
    Task<int?> GetDefaultSettingListIdAsync(string kSetProperties, int userId);

    /// <summary>
    /// واکشی مقدار SettingItemValue از RelSetting برای کاربر مشخص.
    /// </summary>
    Task<string> GetSettingItemValueAsync(string kSetProperties, int userId);

    /// <summary>
    /// واکشی مقدار DefaultUnit از SetKala برای کالای مشخص.
    /// </summary>
    Task<int?> GetDefaultUnitIdAsync(int kalaId);

    /// <summary>
    /// اگر UnitId ارسالی معتبر باشد همان را برمی‌گرداند و الا پیش‌فرض SetKala.
    /// </summary>
    Task<int?> ResolveUnitIdAsync(int? requestedUnitId, int kalaId);

    /// <summary>
    /// واکشی آخرین سال مالی.
    /// </summary>
    Task<int> GetLatestFinancialYearIdAsync();

    /// <summary>
    /// واکشی ضریب واحد از فیلد Ratio جدول SetKalaUnit.
    /// </summary>
    Task<decimal?> GetUnitRatioAsync(int unitId);

    /// <summary>
    /// واکشی آخرین سال مالی (کل).
    /// </summary>
    Task<FinancialYearItemDto?> GetLatestFinancialYearAsync();
}
