/*
 * Records a received bank transfer as a transfer row plus a balanced two-row accounting document,
 * and can delete one again together with its document. SubmitAsync first validates the request and
 * takes a process-wide numbering lock. It then chooses a receipt number and, inside one database
 * transaction, writes the transfer, the document header, a credit row for the payer, a debit row
 * for the bank's ledger account, and link rows tying both detail rows to the transfer. DeleteAsync
 * follows those link rows back to the document and removes everything in its own transaction.
 */
using System.Text;
using Application.Common.Enums;
using Application.Common.Helpers;
using Application.Common.Models;
using Application.Common.Services.InvoiceDocumentManager;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Domain.Entities;

namespace Application.Common.Services.ReceiptTransferManager
{
    /// <summary>
    /// ثبت دریافت حواله (رسید بانکی)
    /// نوع حواله: «دریافتی» (2)، سیستم: حوالجات = 7
    /// سند طرف بدهکار = بانک (حساب جاری)، سند طرف بستانکار = پرداخت‌کننده (مشتری)
    /// </summary>
    public class ReceiptTransferService : IReceiptTransferService
    {
        /// <summary>
        /// Stamped on every transfer this service writes and used as the filter in the
        /// receipt-number search, so numbering counts only received transfers.
        /// </summary>
        private const int HAVALEH_TYPE_RECEIVED = 2;
        /// <summary>
        /// Written as the subsystem id on the transfer, the document header and both detail rows.
        /// </summary>
        private const int HAVALEH_SUBSYSTEM_ID = 7;

        /// <summary>
        /// Every query and write goes through this one context, and both transactions are begun on
        /// it.
        /// </summary>
        private readonly DataContext _context;
        private readonly ISettingListResolverService _settingListResolverService;
        private readonly ILogger<ReceiptTransferService> _logger;

        public ReceiptTransferService(
            DataContext context,
            ISettingListResolverService settingListResolverService,
            ILogger<ReceiptTransferService> logger)
        {
            _context = context;
            _settingListResolverService = settingListResolverService;
            _logger = logger;
        }

        /// <summary>
        /// Returns one more than the highest ShomareGhabz among received transfers of all financial
        /// years and users; with none, the null maximum becomes 0 and the result is 1. For example,
        /// a highest of 57 gives 58. Failures are logged and rethrown. SubmitAsync calls it only
        /// while holding the numbering lock.
        /// </summary>
        public async Task<int> GetNextReceiptNumberAsync()
        {
            try
            {
                // ShomareGhabz در حوالجات از نوع INT است
                var maxReceiptNumber = await _context.Havalehs
                    .Where(h => h.HavalehType == HAVALEH_TYPE_RECEIVED)
                    .MaxAsync(h => (int?)h.ShomareGhabz);
                return (maxReceiptNumber ?? 0) + 1;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "خطا در محاسبه شماره قبض دریافت حواله بعدی");
                throw;
            }
        }

        /// <summary>
        /// Covers the account's rows in every document and financial year. For example, a 500 debit
        /// row and a 200 credit row give 300.
        /// </summary>
        public async Task<decimal> GetAccountBalanceAsync(int accountId, int currentUserId)
        {
            // Debit rows (SignBestan false) add, credit rows subtract.
            return await _context.AccDocumentDetails
                .Where(d => d.HesabID == accountId)
                .SumAsync(d => d.SignBestan ? -d.Price : d.Price);
        }

        /// <summary>
        /// Only the user who created the transfer can delete it; anyone else gets the same 404 as
        /// for a missing id. No exception is caught here, so a failure propagates, and disposing
        /// the uncommitted transaction rolls back.
        /// </summary>
        public async Task<OperationResult<bool>> DeleteAsync(int id, int currentUserId)
        {
            var havaleh = await _context.Havalehs.FirstOrDefaultAsync(h => h.ID == id && h.CreatedUser == currentUserId);
            if (havaleh == null)
                return OperationResult<bool>.Fail(404, "دریافت حواله یافت نشد یا دسترسی ندارید.");

            // The links hold the ids of the voucher rows; their voucher goes with them.
            await using var transaction = await _context.Database.BeginTransactionAsync();
            var links = await _context.AccDocumentHavalehs.Where(l => l.HavalaId == id).ToListAsync();
            var detailIds = links.Select(l => l.AccDocumentId).ToList();
            // Maps the linked detail row ids to their document ids; Distinct collapses the two
            // rows of one document into a single id.
            var documentIds = await _context.AccDocumentDetails.Where(d => detailIds.Contains(d.ID))
                .Select(d => d.AccDocumentID).Distinct().ToListAsync();

            // ExecuteDeleteAsync runs at once in the database inside the transaction, bypassing
            // the change tracker. It removes every row of those documents, not only the linked
            // ones, and runs before the headers are deleted so no row is left pointing at a
            // deleted document.
            await _context.AccDocumentDetails.Where(d => documentIds.Contains(d.AccDocumentID)).ExecuteDeleteAsync();
            await _context.AccDocuments.Where(d => documentIds.Contains(d.ID)).ExecuteDeleteAsync();
            // The links and the transfer are tracked deletes, written by the SaveChangesAsync
            // below within the same transaction.
            _context.AccDocumentHavalehs.RemoveRange(links);
            _context.Havalehs.Remove(havaleh);
            await _context.SaveChangesAsync();
            await transaction.CommitAsync();

            return OperationResult<bool>.Success(true, "دریافت حواله با موفقیت حذف شد", 200);
        }

        /// <summary>
        /// Checks the request fields in order and returns 400 on the first failure, before any lock
        /// or transaction. On success the result carries the receipt number, not the transfer's ID.
        /// </summary>
        public async Task<OperationResult<int>> SubmitAsync(SubmitReceiptTransferRequest request, int currentUserId)
        {
            if (request == null)
                return OperationResult<int>.Fail(400, "بدنه درخواست خالی است");

            if (string.IsNullOrWhiteSpace(request.TransferNumber))
                return OperationResult<int>.Fail(400, "شماره حواله الزامی است");

            if (request.PayerAccountId <= 0)
                return OperationResult<int>.Fail(400, "پرداخت‌کننده الزامی است");

            if (request.BankAccountId <= 0)
                return OperationResult<int>.Fail(400, "انتخاب حساب جاری الزامی است");

            if (string.IsNullOrWhiteSpace(request.ReceiptDate))
                return OperationResult<int>.Fail(400, "تاریخ دریافت الزامی است");

            if (request.Amount <= 0)
                return OperationResult<int>.Fail(400, "مبلغ باید بزرگ‌تر از صفر باشد");

            // Held until this submit returns, after its commit, so two submissions never read the
            // same highest receipt and document numbers.
            using var numbering = await LockNumberingAsync();
            int receiptNumber;
            try
            {
                // A positive number from the request is used as given after digit normalization
                // and trimming, with no check against existing numbers. A blank, non-numeric, zero
                // or negative value falls back to the computed next number. For example, "۱۲"
                // becomes 12 and is used, while "0" gives the computed number.
                if (!string.IsNullOrWhiteSpace(request.ReceiptNumber) &&
                    int.TryParse(ToEnglishDigits(request.ReceiptNumber).Trim(), out var parsedNumber) &&
                    parsedNumber > 0)
                {
                    receiptNumber = parsedNumber;
                }
                else
                {
                    receiptNumber = await GetNextReceiptNumberAsync();
                }
            }
            catch (Exception ex)
            {
                // Ends the submit with a 500 before any transaction starts; the numbering lock is
                // still released when the method returns.
                _logger.LogError(ex, "خطا در محاسبه شماره قبض هنگام ثبت. UserId: {UserId}", currentUserId);
                return OperationResult<int>.Fail(500, $"خطا در محاسبه شماره قبض دریافت حواله: {ex.Message}");
            }

            // The early returns for a missing or closed financial year leave without a commit, so
            // disposing the transaction rolls back. Nothing has been written at that point anyway.
            await using var transaction = await _context.Database.BeginTransactionAsync();
            try
            {
                var lastFinancialYear = await _settingListResolverService.GetLatestFinancialYearAsync();
                if (lastFinancialYear == null)
                    return OperationResult<int>.Fail(400, "هیچ سال مالی‌ای در سیستم تعریف نشده است.");
                if (lastFinancialYear.State == FinancialYearState.Close)
                    return OperationResult<int>.Fail(400, "سال مالی بسته می باشد.");

                // The creation stamp is a Jalali date-time string built from local time.
                // ReceiptDate and ReceiptTime are stored as normalized text, with no format check
                // beyond the date being non-blank.
                var createdTime = PersianDateHelper.ToJalaliDateTimeString(DateTime.Now);
                var normalizedReceiptDate = ToEnglishDigits(request.ReceiptDate).Trim();
                var normalizedReceiptTime = ToEnglishDigits(request.ReceiptTime ?? "").Trim();
                var normalizedTransferNumber = ToEnglishDigits(request.TransferNumber).Trim();
                var description = request.Description ?? "";

                // اطلاعات بانک و حساب پرداخت‌کننده
                var (bankHesabId, bankName, payerHesabName) = await ResolveBankInfoAsync(request.BankAccountId, request.PayerAccountId);

                // 1) ثبت حواله
                var havaleh = new Havaleh
                {
                    ShomareGhabz = receiptNumber,
                    ShomareHaavaleh = normalizedTransferNumber,
                    HavalehType = HAVALEH_TYPE_RECEIVED,
                    HesabId = request.PayerAccountId,   // پرداخت‌کننده
                    BankId = request.BankAccountId,     // بانک
                    Price = request.Amount,
                    Date = normalizedReceiptDate,
                    FinancialYearId = lastFinancialYear.Id,
                    CreatedUser = currentUserId,
                    CreatedTime = createdTime,
                    Desc = description,
                    PricesID = 0,
                    RTime = normalizedReceiptTime,
                    SubsystemID = HAVALEH_SUBSYSTEM_ID
                };
                // Saved at once so that havaleh.ID is generated; the link rows below need it.
                _context.Havalehs.Add(havaleh);
                await _context.SaveChangesAsync();

                // 2) ثبت سند حسابداری — یک سند برای هر حواله
                var docDescription = $"واریز حواله دریافتی شماره {normalizedTransferNumber} {(string.IsNullOrEmpty(description) ? "" : "(" + description + ")")}".Trim();

                // Read inside the transaction and under the numbering lock. The two counters are
                // independent: with a highest RNumber of 41 and a highest RNumberFinal of 39, the
                // document gets 42 and 40.
                var (rNumber, rNumberFinal) = await NextDocumentNumbersAsync(_context);

                // Written as State "F", type 1, version 1, and dated with the receipt date and
                // time rather than the creation time.
                var accDocument = new AccDocument
                {
                    State = "F",
                    Description = docDescription,
                    DocumentType = 1,
                    Version = 1,
                    CreatedTime = createdTime,
                    CreatedUser = currentUserId,
                    FinancialYearId = lastFinancialYear.Id,
                    RNumber = rNumber,
                    RNumberFinal = rNumberFinal,
                    RDate = normalizedReceiptDate,
                    RTime = normalizedReceiptTime,
                    SubSystemID = HAVALEH_SUBSYSTEM_ID,
                    PricesID = 0
                };
                _context.AccDocuments.Add(accDocument);
                // Saved before the detail rows because they need accDocument.ID.
                await _context.SaveChangesAsync();

                // ردیف بستانکار: پرداخت‌کننده
                var creditDetail = new AccDocumentDetail
                {
                    AccDocumentID = accDocument.ID,
                    HesabID = request.PayerAccountId,
                    Description = $"واریز حواله دریافتی شماره {normalizedTransferNumber} به {bankName}".Trim(),
                    Price = request.Amount,
                    SubSystemId = HAVALEH_SUBSYSTEM_ID,
                    SignBestan = true
                };
                // ردیف بدهکار: بانک (حساب جاری)
                var debitDetail = new AccDocumentDetail
                {
                    AccDocumentID = accDocument.ID,
                    HesabID = bankHesabId,
                    Description = $"واریز حواله دریافتی شماره {normalizedTransferNumber} از {payerHesabName}".Trim(),
                    Price = request.Amount,
                    SubSystemId = HAVALEH_SUBSYSTEM_ID,
                    SignBestan = false
                };
                // Both rows carry the same amount, so the document balances. By
                // GetAccountBalanceAsync, the payer's balance falls by Amount and the bank ledger
                // account's balance rises by the same amount.
                _context.AccDocumentDetails.Add(creditDetail);
                _context.AccDocumentDetails.Add(debitDetail);
                // Generates both detail IDs, which the link rows store in AccDocumentId;
                // DeleteAsync relies on that to find the document.
                await _context.SaveChangesAsync();

                // ارتباط ردیف‌های سند با حواله — هر دو ردیف به همان حواله لینک می‌شوند
                _context.AccDocumentHavalehs.Add(new AccDocumentHavaleh
                {
                    HavalaId = havaleh.ID,
                    AccDocumentId = creditDetail.ID
                });
                _context.AccDocumentHavalehs.Add(new AccDocumentHavaleh
                {
                    HavalaId = havaleh.ID,
                    AccDocumentId = debitDetail.ID
                });
                await _context.SaveChangesAsync();

                await transaction.CommitAsync();

                _logger.LogInformation(
                    "دریافت حواله ثبت شد. HavalehId: {Id}, ReceiptNumber: {Number}, UserId: {UserId}",
                    havaleh.ID, receiptNumber, currentUserId);

                return OperationResult<int>.Success(receiptNumber, "دریافت حواله با موفقیت ثبت شد", 200);
            }
            catch (DbUpdateException dbEx)
            {
                // A database error on save is reported as a 400 carrying the inner exception's
                // message when there is one, otherwise its own; everything written in the
                // transaction is undone.
                await transaction.RollbackAsync();
                _logger.LogError(dbEx,
                    "خطای دیتابیس در ثبت دریافت حواله. UserId: {UserId}, ReceiptNumber: {Number}",
                    currentUserId, receiptNumber);
                return OperationResult<int>.Fail(400, dbEx.InnerException?.Message ?? dbEx.Message);
            }
            catch (Exception ex)
            {
                // Catches the exceptions from ResolveBankInfoAsync and any other failure, undoes
                // the transaction and returns a 500.
                await transaction.RollbackAsync();
                _logger.LogError(ex,
                    "خطای غیرمنتظره در ثبت دریافت حواله. UserId: {UserId}, ReceiptNumber: {Number}",
                    currentUserId, receiptNumber);
                return OperationResult<int>.Fail(500, $"خطای غیرمنتظره در ثبت دریافت حواله رخ داد: {ex.Message}");
            }
        }

        /// <summary>
        /// Being static, this single-slot semaphore serves every instance in the process; it does
        /// not coordinate separate processes or servers.
        /// </summary>
        private static readonly SemaphoreSlim NumberingLock = new(1, 1);

        /// <summary>
        /// Waits until no other receipt or transfer submit of this program is numbering; disposing the
        /// result lets the next one in.
        /// </summary>
        internal static async Task<IDisposable> LockNumberingAsync()
        {
            // Waits with no timeout or cancellation, so a caller that never disposes the result
            // blocks every later caller.
            await NumberingLock.WaitAsync();
            return new NumberingRelease();
        }

        /// <summary>
        /// Returned by LockNumberingAsync; it releases the semaphore when the caller's using scope
        /// ends.
        /// </summary>
        private sealed class NumberingRelease : IDisposable
        {
            public void Dispose() => NumberingLock.Release();
        }

        /// <summary>The next RNumber and RNumberFinal of an accounting document.</summary>
        internal static async Task<(int rNumber, int rNumberFinal)> NextDocumentNumbersAsync(DataContext context)
        {
            // Converts RNumber and RNumberFinal to int inside the query before taking the maximum,
            // so the order is numeric. The maximum spans all financial years, and an empty table
            // gives nulls and therefore 1 for both.
            var lastDocNumber = await context.AccDocuments.MaxAsync(d => (int?)Convert.ToInt32(d.RNumber));
            var lastDocNumberFinal = await context.AccDocuments.MaxAsync(d => (int?)Convert.ToInt32(d.RNumberFinal));
            return ((lastDocNumber ?? 0) + 1, (lastDocNumberFinal ?? 0) + 1);
        }

        /// <summary>
        /// Reads the selected current account from the bank view and the payer's full name. The
        /// view's ControlNaghdinegiId, not bankId, is the account the debit row posts to.
        /// </summary>
        private async Task<(int bankHesabId, string bankName, string payerHesabName)> ResolveBankInfoAsync(int bankId, int payerHesabId)
        {
            // HesabBankShakhsiView.ID = Hesabs.BankId → حساب جاری انتخاب‌شده
            var bankInfo = await _context.HesabBankShakhsiView
                .AsNoTracking()
                .Where(b => b.ID == bankId)
                .Select(b => new { b.ControlNaghdinegiId, b.HesabName })
                .FirstOrDefaultAsync();

            // This exception and the one below are caught by the general catch in SubmitAsync,
            // which rolls back and returns a 500 with this message.
            if (bankInfo == null)
                throw new InvalidOperationException("حساب جاری انتخاب‌شده یافت نشد");

            var bankHesabId = bankInfo.ControlNaghdinegiId;
            if (!bankHesabId.HasValue)
                throw new InvalidOperationException("برای این حساب جاری، حساب نقدینگی (معین) تعریف نشده است");

            // A payer not found here only leaves the name empty in the debit row's description; it
            // does not stop the submit.
            var payerHesabName = await _context.HesabView
                .AsNoTracking()
                .Where(h => h.ID == payerHesabId)
                .Select(h => h.FullName)
                .FirstOrDefaultAsync();

            return (bankHesabId.Value, bankInfo.HesabName ?? "", payerHesabName ?? "");
        }

        /// <summary>
        /// Maps Persian and Arabic-Indic digits to ASCII by their offset from each zero, leaving
        /// other characters unchanged. For example, '۷' minus '۰' is 7, which gives '7'. A null
        /// value throws, which is why callers pass strings they have already checked or coalesced.
        /// </summary>
        internal static string ToEnglishDigits(string value)
        {
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (c >= '۰' && c <= '۹')
                    sb.Append((char)('0' + (c - '۰')));
                else if (c >= '٠' && c <= '٩')
                    sb.Append((char)('0' + (c - '٠')));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
