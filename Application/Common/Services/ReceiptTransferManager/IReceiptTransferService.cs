using Application.Common.Models;

namespace Application.Common.Services.ReceiptTransferManager;

/// <summary>
/// سرویس اسناد دریافت و حواله.
/// پارامتر currentUserId از RAD App به‌عنوان CurrentUser ارسال می‌شود.
/// </summary>
public interface IReceiptTransferService
{
    /// <summary>واکشی آخرین شماره سند دریافتی/حواله (KolNum) + 1.</summary>
    Task<int> GetNextReceiptNumberAsync();

    /// <summary>
    /// واکشی مانده حساب.
    /// </summary>
    Task<decimal> GetAccountBalanceAsync(int accountId, int currentUserId);

    /// <summary>
    /// ثبت سند دریافت و حواله.
    /// پارامتر currentUserId از RAD App (CurrentUser) دریافت می‌شود.
    /// </summary>
    Task<OperationResult<int>> SubmitAsync(SubmitReceiptTransferRequest request, int currentUserId);

    /// <summary>حذف دریافت حواله کاربر با سند حسابداری و ارتباط‌های آن.</summary>
    Task<OperationResult<bool>> DeleteAsync(int id, int currentUserId);
}
