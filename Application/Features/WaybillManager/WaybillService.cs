/*
 * Creates, reads, replaces and deletes sales waybills, which are StoreReceipt rows of type 2 with
 * StoreReceiptDetail lines holding a product, a unit and a quantity but no price. Submit and
 * update share Validate and FillAsync, which sets the header and builds a fresh Details list that
 * EF saves with the receipt. SubmitAsync checks the latest financial year and numbers the waybill
 * inside a transaction. FindOwnAsync loads a waybill with its lines only for its creator, so read,
 * update and delete reach no other user's waybill.
 */
using Application.Common.Enums;
using Application.Common.Helpers;
using Application.Common.Models;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.WaybillManager;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using static Application.Common.Services.ReceiptTransferManager.ReceiptTransferService;

namespace Application.Features.WaybillManager;

/// <summary>
/// حواله فروش: StoreReceipt از نوع 2 با ردیف‌های StoreReceiptDetail. هر کاربر فقط حواله‌های خود را
/// می‌خواند، ویرایش یا حذف می‌کند.
/// </summary>
public class WaybillService(
    DataContext context,
    ISettingListResolverService settingListResolverService,
    ILogger<WaybillService> logger) : IWaybillService
{
    /// <summary>حواله فروش — type=2</summary>
    private const int STORE_RECEIPT_TYPE_WAYBILL = 2;

    /// <summary>
    /// Unlike the invoice rules, a customer account is required and lines carry no price. The first
    /// failing check's message is returned, or null when all pass.
    /// </summary>
    private static string? Validate(SubmitWaybillRequest? request)
    {
        if (request == null) return "بدنه درخواست خالی است";
        if (request.CustomerAccountId <= 0) return "انتخاب مشتری الزامی است";
        if (request.Lines == null || request.Lines.Count == 0) return "حواله باید حداقل یک ردیف کالا داشته باشد";
        if (request.Lines.Any(l => l.KalaId <= 0 || l.Quantity <= 0)) return "کالا و مقدار بزرگ‌تر از صفر در هر ردیف الزامی است";
        return null;
    }

    /// <summary>
    /// Details are included so GetByIdAsync can list them and UpdateAsync and DeleteAsync can
    /// remove them, and the result is tracked. Another user's waybill gives null and is reported as
    /// 404, just like a missing one.
    /// </summary>
    private Task<StoreReceipt?> FindOwnAsync(int id, int currentUserId)
        => context.StoreReceipts.Include(s => s.Details)
            .FirstOrDefaultAsync(s => s.ID == id && s.Type == STORE_RECEIPT_TYPE_WAYBILL && s.CreatedUser == currentUserId);

    /// <summary>Header fields and lines from the request; each unit resolves to the product's default when not given.</summary>
    private async Task FillAsync(StoreReceipt receipt, SubmitWaybillRequest request)
    {
        // An empty date becomes today's Jalali date; otherwise ToEnglishDigits is applied and the
        // text is trimmed.
        receipt.RDate = string.IsNullOrWhiteSpace(request.Date)
            ? PersianDateHelper.ToJalaliDateString(DateTime.Now)
            : ToEnglishDigits(request.Date).Trim();
        receipt.HesabID = request.CustomerAccountId;
        receipt.Desc = request.Description ?? "";
        // Assigning a new list drops the loaded lines from the navigation, and the new rows are
        // linked to the receipt through it when saved.
        receipt.Details = [];
        foreach (var line in request.Lines)
        {
            receipt.Details.Add(new StoreReceiptDetail
            {
                KalaID = line.KalaId,
                UnitID = await settingListResolverService.ResolveUnitIdAsync(line.UnitId, line.KalaId),
                Value = line.Quantity
            });
        }
    }

    public async Task<OperationResult<WaybillSubmitResultDto>> SubmitAsync(SubmitWaybillRequest request, int currentUserId)
    {
        var error = Validate(request);
        if (error != null)
            return OperationResult<WaybillSubmitResultDto>.Fail(400, error);

        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            var lastFinancialYear = await settingListResolverService.GetLatestFinancialYearAsync();
            if (lastFinancialYear == null || lastFinancialYear.State == FinancialYearState.Close)
                return OperationResult<WaybillSubmitResultDto>.Fail(400, "سال مالی بسته می باشد.");

            // The number is the largest ReceiptNumber among waybills, read as an integer, plus
            // one. With a highest of "41" the new one is "42"; with no waybills the nullable max
            // gives 0 and the first is "1".
            var lastNumber = await context.StoreReceipts
                .Where(s => s.Type == STORE_RECEIPT_TYPE_WAYBILL)
                .MaxAsync(s => (int?)Convert.ToInt32(s.ReceiptNumber));
            var receipt = new StoreReceipt
            {
                Type = STORE_RECEIPT_TYPE_WAYBILL,
                ReceiptNumber = ((lastNumber ?? 0) + 1).ToString(),
                FinancialYearId = lastFinancialYear.Id,
                CreatedUser = currentUserId,
                CreatedTime = PersianDateHelper.ToJalaliDateTimeString(DateTime.Now)
            };
            // FillAsync runs before Add, and one SaveChanges inserts the header with its lines. An
            // exception rolls back the transaction, is logged and is answered with 500 and its
            // message.
            await FillAsync(receipt, request);
            context.StoreReceipts.Add(receipt);
            await context.SaveChangesAsync();
            await transaction.CommitAsync();

            return OperationResult<WaybillSubmitResultDto>.Success(
                new WaybillSubmitResultDto { Id = receipt.ID, ReceiptNumber = receipt.ReceiptNumber },
                "حواله با موفقیت ثبت شد", 200);
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            logger.LogError(ex, "خطا در ثبت حواله. UserId: {UserId}", currentUserId);
            return OperationResult<WaybillSubmitResultDto>.Fail(500, $"خطای غیرمنتظره در ثبت حواله رخ داد: {ex.Message}");
        }
    }

    public async Task<OperationResult<WaybillDetailsDto>> GetByIdAsync(int id, int currentUserId)
    {
        var receipt = await FindOwnAsync(id, currentUserId);
        if (receipt == null)
            return OperationResult<WaybillDetailsDto>.Fail(404, "حواله پیدا نشد یا دسترسی ندارید.");

        // CustomerAccountId falls back to 0 when HesabID is null, and the lines are sorted by ID
        // in memory.
        return OperationResult<WaybillDetailsDto>.Success(new WaybillDetailsDto
        {
            Id = receipt.ID,
            ReceiptNumber = receipt.ReceiptNumber ?? "",
            Date = receipt.RDate ?? "",
            CustomerAccountId = receipt.HesabID ?? 0,
            Description = receipt.Desc ?? "",
            Lines = receipt.Details.OrderBy(d => d.ID)
                .Select(d => new WaybillLineDto { KalaId = d.KalaID, UnitId = d.UnitID, Quantity = d.Value }).ToList()
        }, "Success", 200);
    }

    /// <summary>
    /// UpdateWaybillRequest is passed where SubmitWaybillRequest is taken, so the same checks and
    /// filling apply. The number, type, year and creator keep their values. No transaction is
    /// opened; the single SaveChanges applies the removals and the new lines together.
    /// </summary>
    public async Task<OperationResult<WaybillUpdateResultDto>> UpdateAsync(UpdateWaybillRequest request, int currentUserId)
    {
        var error = Validate(request);
        if (error != null)
            return OperationResult<WaybillUpdateResultDto>.Fail(400, error);

        var receipt = await FindOwnAsync(request.Id, currentUserId);
        if (receipt == null)
            return OperationResult<WaybillUpdateResultDto>.Fail(404, "حواله پیدا نشد یا دسترسی ندارید.");

        // The old lines are replaced by the request's lines in the same save.
        context.StoreReceiptDetails.RemoveRange(receipt.Details);
        await FillAsync(receipt, request);
        await context.SaveChangesAsync();
        return OperationResult<WaybillUpdateResultDto>.Success(new WaybillUpdateResultDto { Id = receipt.ID }, "حواله با موفقیت ویرایش شد", 200);
    }

    /// <summary>
    /// The lines are removed together with the receipt in one SaveChanges.
    /// </summary>
    public async Task<OperationResult<object>> DeleteAsync(int id, int currentUserId)
    {
        var receipt = await FindOwnAsync(id, currentUserId);
        if (receipt == null)
            return OperationResult<object>.Fail(404, "حواله پیدا نشد یا دسترسی ندارید.");

        context.StoreReceiptDetails.RemoveRange(receipt.Details);
        context.StoreReceipts.Remove(receipt);
        await context.SaveChangesAsync();
        return OperationResult<object>.Success(id, "حواله با موفقیت حذف شد.", 200);
    }
}
