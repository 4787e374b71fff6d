/*
 * Records and deletes receipt vouchers and feeds the voucher form with account, bank and numbering
 * lookups. SubmitAsync checks the request and resolves the user's three default accounts. Then,
 * under a numbering lock and one database transaction, it writes the Ghabz, its detail rows, a
 * state row per cheque, a balanced AccDocument with its detail rows, and a link row between
 * document and Ghabz. Each save comes before the step that needs the ID it produces. DeleteAsync
 * follows the link rows to the documents and removes them together with every row tied to the
 * Ghabz.
 */
using Application.Common.Enums;
using Application.Common.Helpers;
using Application.Common.Models;
using Application.Common.Services.IdentityManager;
using Application.Common.Services.InvoiceDocumentManager;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using static Application.Common.Services.ReceiptTransferManager.ReceiptTransferService;

namespace Application.Common.Services.ReceiptVoucherManager
{
    /// <summary>
    /// ثبت قبض دریافت (نقد، چک، واریز به بانک و تخفیف)
    /// سند طرف بستانکار = پرداخت‌کننده، سند طرف بدهکار = طرف‌حساب هر مبلغ
    /// </summary>
    public class ReceiptVoucherService : IReceiptVoucherService
    {
        /// <summary>
        /// Stamped as SubSystemID on the AccDocument and as SubSystemId on each of its detail rows.
        /// </summary>
        private const int GHABZ_SUBSYSTEM_ID = 6;
        /// <summary>
        /// Accounts with this PClasId are left out of GetAccountsAsync only when the user's group
        /// has no AccountUser rows.
        /// </summary>
        private const int PCLAS_ID_EXCLUDED = 4;
        /// <summary>
        /// GetBankAccountsAsync lists only HesabBankShakhsiView rows with this TypeGId.
        /// </summary>
        private const int TYPE_G_ID_BANK = 5;
        /// <summary>
        /// Shown as BankName when a bank account row has none.
        /// </summary>
        private const string NO_BANK_NAME = "بدون انتخاب";

        // نام تنظیمات طرف‌حساب‌های پیش‌فرض کاربر
        private const string SETTING_SANDOGH = "DefaultSandogh";
        private const string SETTING_DAFTAR_CHECK = "DefaultDaftarCheck";
        private const string SETTING_TAKHFIF = "DefaultTakhfif";

        // نوع ردیف قبض
        private const int DETAIL_CASH = 1;
        /// <summary>
        /// Each value goes into GhabzDetail.Type. DETAIL_CHEQUE rows also get a ChequeStateGhabz
        /// row and their cheque number in the document row description.
        /// </summary>
        private const int DETAIL_CHEQUE = 2;
        private const int DETAIL_DEPOSIT = 3;
        private const int DETAIL_DISCOUNT = 4;

        /// <summary>
        /// The same context carries the transaction opened in SubmitAsync and DeleteAsync, so every
        /// save and ExecuteDeleteAsync inside them belongs to that transaction.
        /// </summary>
        private readonly DataContext _context;
        private readonly ISettingListResolverService _settingListResolverService;
        private readonly IUserGroupResolverService _userGroupResolverService;
        private readonly ILogger<ReceiptVoucherService> _logger;

        public ReceiptVoucherService(
            DataContext context,
            ISettingListResolverService settingListResolverService,
            IUserGroupResolverService userGroupResolverService,
            ILogger<ReceiptVoucherService> logger)
        {
            _context = context;
            _settingListResolverService = settingListResolverService;
            _userGroupResolverService = userGroupResolverService;
            _logger = logger;
        }

        public async Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId)
        {
            // The group's AccountUser rows limit the list; a user whose group has none (or who has
            // no group) sees every account except class 4.
            var userGroupId = await _userGroupResolverService.GetUserGroupIdAsync(currentUserId);
            // Kept as a query. AnyAsync checks it, and Contains turns it into a subquery of the
            // account filter rather than loading the IDs.
            var allowed = _context.AccountUsers.Where(a => a.UserGroupID == userGroupId).Select(a => a.HesabID);
            var accounts = await allowed.AnyAsync()
                ? _context.HesabView.Where(h => allowed.Contains(h.ID))
                : _context.HesabView.Where(h => h.PClasId != PCLAS_ID_EXCLUDED);

            // Sorted by Code. A null Code or FullName comes back as an empty string.
            return await accounts
                .AsNoTracking()
                .OrderBy(h => h.Code)
                .Select(h => new AccountListItemDto { Id = h.ID, Code = h.Code ?? "", Name = h.FullName ?? "" })
                .ToListAsync();
        }

        public async Task<List<BankAccountListItemDto>> GetBankAccountsAsync()
        {
            return await _context.HesabBankShakhsiView
                .AsNoTracking()
                .Where(b => b.TypeGId == TYPE_G_ID_BANK)
                .OrderBy(b => b.ID)
                .Select(b => new BankAccountListItemDto { Id = b.ID, Name = b.HesabName ?? "", BankName = b.BankName ?? NO_BANK_NAME })
                .ToListAsync();
        }

        public async Task<List<BankNameListItemDto>> GetBankNamesAsync()
        {
            // Empty names are dropped, duplicates are merged and sorting happens in the query.
            // Wrapping into DTOs happens in memory afterwards.
            var names = await _context.HesabBankShakhsiView
                .AsNoTracking()
                .Where(b => b.BankName != null && b.BankName != "")
                .Select(b => b.BankName!)
                .Distinct()
                .OrderBy(n => n)
                .ToListAsync();
            return names.Select(n => new BankNameListItemDto { Name = n }).ToList();
        }

        public async Task<int> GetNextReceiptNumberAsync()
        {
            // The cast to int? makes MaxAsync return null on an empty table instead of throwing,
            // so the first number is 1. With a highest Number of 41, the result is 42.
            var maxNumber = await _context.Ghabzs.MaxAsync(g => (int?)g.Number);
            return (maxNumber ?? 0) + 1;
        }

        /// <summary>
        /// Lets the form tell in advance which parts SubmitAsync will refuse because a default
        /// account is missing.
        /// </summary>
        public async Task<DefaultAccountsStatusDto> GetDefaultAccountsStatusAsync(int currentUserId)
        {
            var (sandogh, daftarCheck, takhfif) = await GetDefaultAccountsAsync(currentUserId);
            return new DefaultAccountsStatusDto
            {
                HasSandogh = sandogh.HasValue,
                HasDaftarCheck = daftarCheck.HasValue,
                HasTakhfif = takhfif.HasValue
            };
        }

        /// <summary>
        /// The three settings are looked up one after another for the given user. A null id means
        /// that default is not defined.
        /// </summary>
        private async Task<(int? sandogh, int? daftarCheck, int? takhfif)> GetDefaultAccountsAsync(int userId)
            => (await _settingListResolverService.GetDefaultSettingListIdAsync(SETTING_SANDOGH, userId),
                await _settingListResolverService.GetDefaultSettingListIdAsync(SETTING_DAFTAR_CHECK, userId),
                await _settingListResolverService.GetDefaultSettingListIdAsync(SETTING_TAKHFIF, userId));

        public async Task<OperationResult<ReceiptVoucherSubmitResultDto>> SubmitAsync(SubmitReceiptVoucherRequest request, int currentUserId)
        {
            // Every input problem returns code 400 with its message through this helper.
            static OperationResult<ReceiptVoucherSubmitResultDto> Invalid(string message)
                => OperationResult<ReceiptVoucherSubmitResultDto>.Fail(400, message);

            if (request == null)
                return Invalid("بدنه درخواست خالی است");
            if (request.PayerAccountId <= 0)
                return Invalid("پرداخت‌کننده الزامی است");
            if (string.IsNullOrWhiteSpace(request.ReceiptDate))
                return Invalid("تاریخ قبض الزامی است");

            // A null cheque list counts as no cheques.
            var cheques = request.Cheques ?? [];
            // Zero is allowed for these amounts. A cheque amount, by contrast, must be above zero.
            if (request.CashAmount < 0 || request.DepositAmount < 0 || request.DiscountAmount < 0)
                return Invalid("مبالغ نمی‌توانند منفی باشند");
            if (cheques.Any(c => string.IsNullOrWhiteSpace(c.ChequeNumber) || string.IsNullOrWhiteSpace(c.DueDate) || c.Amount <= 0))
                return Invalid("شماره، تاریخ سررسید و مبلغ هر چک الزامی است");
            // Written as !(id > 0) so that a null bank account id fails too, because null > 0 is
            // false.
            if (request.DepositAmount > 0 && !(request.DepositBankAccountId > 0))
                return Invalid("برای مبلغ واریزی، انتخاب حساب بانکی الزامی است");

            // Example: cash 100, cheques of 50 and 30, deposit 20 and discount 0 give a total of
            // 200.
            var total = request.CashAmount + cheques.Sum(c => c.Amount) + request.DepositAmount + request.DiscountAmount;
            // Reached when every amount is zero and there are no cheques.
            if (total <= 0)
                return Invalid("مبلغ قبض باید بزرگ‌تر از صفر باشد");

            // Only defaults needed by a nonzero part are demanded, so a deposit-only receipt needs
            // none of them.
            var (sandogh, daftarCheck, takhfif) = await GetDefaultAccountsAsync(currentUserId);
            if (request.CashAmount > 0 && sandogh == null)
                return Invalid("طرف‌حساب صندوق پیش‌فرض تعریف نشده است؛ امکان ثبت مبلغ نقد وجود ندارد.");
            if (cheques.Count > 0 && daftarCheck == null)
                return Invalid("طرف‌حساب دفترچک پیش‌فرض تعریف نشده است؛ امکان ثبت چک وجود ندارد.");
            if (request.DiscountAmount > 0 && takhfif == null)
                return Invalid("طرف‌حساب تخفیف پیش‌فرض تعریف نشده است؛ امکان ثبت مبلغ تخفیف وجود ندارد.");

            // Held until this submit returns, after its commit, so two submissions never read the
            // same highest receipt and document numbers.
            using var numbering = await LockNumberingAsync();
            await using var transaction = await _context.Database.BeginTransactionAsync();
            try
            {
                // The voucher goes into the latest financial year, which must exist and not be
                // closed. These returns come before any save, and the await using disposes the
                // uncommitted transaction, which rolls it back.
                var lastFinancialYear = await _settingListResolverService.GetLatestFinancialYearAsync();
                if (lastFinancialYear == null)
                    return Invalid("هیچ سال مالی‌ای در سیستم تعریف نشده است.");
                if (lastFinancialYear.State == FinancialYearState.Close)
                    return Invalid("سال مالی بسته می باشد.");

                int? depositHesabId = null;
                if (request.DepositAmount > 0)
                {
                    // The deposit is booked to the bank row's ControlNaghdinegiId, not to the bank
                    // account id. FirstOrDefaultAsync yields null both when no row matches and
                    // when that column is null.
                    depositHesabId = await _context.HesabBankShakhsiView.AsNoTracking()
                        .Where(b => b.ID == request.DepositBankAccountId)
                        .Select(b => b.ControlNaghdinegiId)
                        .FirstOrDefaultAsync();
                    if (depositHesabId == null)
                        return Invalid("برای حساب بانکی انتخاب‌شده، حساب نقدینگی (معین) تعریف نشده است");
                }

                // A positive number sent by the form is used as given. Blank, zero, negative or
                // unparsable input falls back to the highest stored number plus one.
                var receiptNumber = int.TryParse(ToEnglishDigits(request.ReceiptNumber ?? "").Trim(), out var parsed) && parsed > 0
                    ? parsed
                    : await GetNextReceiptNumberAsync();
                // Server local time in Jalali form, used as CreatedTime on both the Ghabz and the
                // AccDocument.
                var createdTime = PersianDateHelper.ToJalaliDateTimeString(DateTime.Now);
                // ReceiptDate is known to be non-blank from the earlier check. This date also goes
                // onto the cheque state rows and the document.
                var date = ToEnglishDigits(request.ReceiptDate).Trim();
                var time = ToEnglishDigits(request.ReceiptTime ?? "").Trim();
                var description = request.Description ?? "";

                // 1) ثبت قبض و ردیف‌های آن
                var ghabz = new Ghabz
                {
                    Number = receiptNumber,
                    HesabId = request.PayerAccountId,
                    Date = date,
                    Time = time,
                    Desc = description,
                    Price = total,
                    FinancialYearId = lastFinancialYear.Id,
                    CreatedUser = currentUserId,
                    CreatedTime = createdTime
                };
                // Saved at once so ghabz.ID exists for the detail rows and the link row.
                _context.Ghabzs.Add(ghabz);
                await _context.SaveChangesAsync();

                // One row per nonzero part, in the order cash, cheques, deposit, discount. The
                // null-forgiving Value reads are covered by the default checks earlier.
                var details = new List<GhabzDetail>();
                if (request.CashAmount > 0)
                    details.Add(new GhabzDetail { Type = DETAIL_CASH, HesabID = sandogh!.Value, Price = request.CashAmount });
                details.AddRange(cheques.Select(c => new GhabzDetail
                {
                    Type = DETAIL_CHEQUE,
                    HesabID = daftarCheck!.Value,
                    Price = c.Amount,
                    BankName = c.BankName,
                    ChequeNumber = ToEnglishDigits(c.ChequeNumber!).Trim(),
                    DueDate = ToEnglishDigits(c.DueDate!).Trim()
                }));
                if (request.DepositAmount > 0)
                    details.Add(new GhabzDetail { Type = DETAIL_DEPOSIT, HesabID = depositHesabId!.Value, Price = request.DepositAmount, BankId = request.DepositBankAccountId });
                if (request.DiscountAmount > 0)
                    details.Add(new GhabzDetail { Type = DETAIL_DISCOUNT, HesabID = takhfif!.Value, Price = request.DiscountAmount });
                details.ForEach(d => d.GhabzID = ghabz.ID);
                _context.GhabzDetails.AddRange(details);
                // Saved before the cheque states are built so each cheque detail already has its
                // ID. The cheque states themselves are saved together with the document rows
                // further down.
                await _context.SaveChangesAsync();

                // هر چک دریافتی با وضعیت اولیه «موجود در دفتر چک»
                _context.ChequeStateGhabzs.AddRange(details.Where(d => d.Type == DETAIL_CHEQUE).Select(d => new ChequeStateGhabz
                {
                    GhabzDetailID = d.ID,
                    State = (int)ChequeState.MojodDaftarCheck,
                    Date = date
                }));

                // 2) سند حسابداری: بستانکار پرداخت‌کننده، بدهکار طرف‌حساب هر ردیف
                var docDescription = $"قبض دریافت شماره {receiptNumber} {(string.IsNullOrEmpty(description) ? "" : "(" + description + ")")}".Trim();
                // Both numbers come from NextDocumentNumbersAsync on this context, inside the lock
                // and the transaction.
                var (rNumber, rNumberFinal) = await NextDocumentNumbersAsync(_context);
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
                    RDate = date,
                    RTime = time,
                    SubSystemID = GHABZ_SUBSYSTEM_ID,
                    PricesID = 0
                };
                _context.AccDocuments.Add(accDocument);
                // Saved to obtain accDocument.ID for the detail rows and the link row.
                await _context.SaveChangesAsync();

                // One credit row for the payer carries the total, and the debit rows below carry
                // each detail's amount. With the example above, the document holds 200 credit
                // against 100 + 50 + 30 + 20 debit and balances.
                _context.AccDocumentDetails.Add(new AccDocumentDetail
                {
                    AccDocumentID = accDocument.ID,
                    HesabID = request.PayerAccountId,
                    Description = docDescription,
                    Price = total,
                    SubSystemId = GHABZ_SUBSYSTEM_ID,
                    SignBestan = true
                });
                _context.AccDocumentDetails.AddRange(details.Select(d => new AccDocumentDetail
                {
                    AccDocumentID = accDocument.ID,
                    HesabID = d.HesabID,
                    Description = d.Type == DETAIL_CHEQUE ? $"{docDescription} - چک {d.ChequeNumber}" : docDescription,
                    Price = d.Price,
                    SubSystemId = GHABZ_SUBSYSTEM_ID,
                    SignBestan = false
                }));
                // DeleteAsync uses this link row to find the document.
                _context.AccDocumentFactorGhabzs.Add(new AccDocumentFactorGhabz { AccDocumentID = accDocument.ID, GhabzID = ghabz.ID });
                // This one save writes the cheque states, the document details and the link
                // together.
                await _context.SaveChangesAsync();

                // The numbering lock stays held until the method returns.
                await transaction.CommitAsync();

                _logger.LogInformation("قبض دریافت ثبت شد. GhabzId: {Id}, ReceiptNumber: {Number}, UserId: {UserId}",
                    ghabz.ID, receiptNumber, currentUserId);

                return OperationResult<ReceiptVoucherSubmitResultDto>.Success(
                    new ReceiptVoucherSubmitResultDto { Id = ghabz.ID, ReceiptNumber = receiptNumber, TotalAmount = total },
                    "قبض دریافت با موفقیت ثبت شد", 200);
            }
            catch (Exception ex)
            {
                // Any exception after the transaction began undoes every save above. The caller
                // then gets code 500 with the exception message.
                await transaction.RollbackAsync();
                _logger.LogError(ex, "خطای غیرمنتظره در ثبت قبض دریافت. UserId: {UserId}", currentUserId);
                return OperationResult<ReceiptVoucherSubmitResultDto>.Fail(500, $"خطای غیرمنتظره در ثبت قبض دریافت رخ داد: {ex.Message}");
            }
        }

        public async Task<OperationResult<bool>> DeleteAsync(int id, int currentUserId)
        {
            // Only the user who created the Ghabz can delete it. Another user's receipt gets the
            // same 404 as a missing one.
            var ghabz = await _context.Ghabzs.FirstOrDefaultAsync(g => g.ID == id && g.CreatedUser == currentUserId);
            if (ghabz == null)
                return OperationResult<bool>.Fail(404, "قبض دریافت یافت نشد یا دسترسی ندارید.");

            await using var transaction = await _context.Database.BeginTransactionAsync();
            // Loaded into memory because the link rows are removed through the change tracker at
            // the end.
            var links = await _context.AccDocumentFactorGhabzs.Where(l => l.GhabzID == id).ToListAsync();
            var documentIds = links.Select(l => l.AccDocumentID).ToList();
            // A query, not a list, so it becomes a subquery of the next delete. For that reason
            // the cheque states must be deleted before the GhabzDetails rows it reads.
            var detailIds = _context.GhabzDetails.Where(d => d.GhabzID == id).Select(d => d.ID);

            // ExecuteDeleteAsync runs directly in the database inside the transaction, children
            // before parents: cheque states, then Ghabz details, then document details, then
            // documents.
            await _context.ChequeStateGhabzs.Where(c => detailIds.Contains(c.GhabzDetailID)).ExecuteDeleteAsync();
            await _context.GhabzDetails.Where(d => d.GhabzID == id).ExecuteDeleteAsync();
            await _context.AccDocumentDetails.Where(d => documentIds.Contains(d.AccDocumentID)).ExecuteDeleteAsync();
            await _context.AccDocuments.Where(d => documentIds.Contains(d.ID)).ExecuteDeleteAsync();
            // The link rows and the Ghabz are removed by SaveChangesAsync only after the rows
            // pointing at them are gone.
            _context.AccDocumentFactorGhabzs.RemoveRange(links);
            _context.Ghabzs.Remove(ghabz);
            await _context.SaveChangesAsync();
            await transaction.CommitAsync();

            return OperationResult<bool>.Success(true, "قبض دریافت با موفقیت حذف شد", 200);
        }
    }
}
