using Application.Common.Models;

namespace Application.Common.Services.ReceiptVoucherManager;

/// <summary>
/// سرویس سند دریافت و واریز.
/// پارامتر currentUserId /userId از RAD App به‌عنوان CurrentUser ارسال می‌شود.
/// </summary>
public interface IReceiptVoucherService
{
    /// <summary>
    /// واکشی حساب‌ها — بر حسب دسترسی کاربر فعلی (AccountUser کاربرگروه یا AccountingUsers همه به‌جز PClasId=4).
    /// </summary>
    Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId);

    /// <summary>
    /// واکشی حساب‌های بانکی با TypeGId = 5 از جدول Hesab.
    /// اگر نام بانک نال باشد، مقدار «بدون انتخاب» نمایش داده می‌شود.
    /// </summary>
    Task<List<BankAccountListItemDto>> GetBankAccountsAsync();

    /// <summary>
    /// واکشی نام بانک‌های موجود در HesabBankShakhsi (بدون تکرار).
    /// </summary>
    Task<List<BankNameListItemDto>> GetBankNamesAsync();

    /// <summary>واکشی آخرین شماره سند (KolNum) + 1.</summary>
    Task<int> GetNextReceiptNumberAsync();

    /// <summary>
    /// واکشی وضعیت حساب‌های پیش‌فرض کاربر (صندوق و عملکرد) و حساب‌های عضویت.
    /// </summary>
    Task<DefaultAccountsStatusDto> GetDefaultAccountsStatusAsync(int currentUserId);

    /// <summary>
    /// ثبت سند دریافت و واریز.
    /// پارامتر currentUserId از RAD App (CurrentUser) دریافت می‌شود.
    /// </summary>
    Task<OperationResult<ReceiptVoucherSubmitResultDto>> SubmitAsync(SubmitReceiptVoucherRequest request, int currentUserId);

    /// <summary>حذف قبض دریافت کاربر با ردیف‌ها، سند حسابداری و ارتباط‌های آن.</summary>
    Task<OperationResult<bool>> DeleteAsync(int id, int currentUserId);
}
