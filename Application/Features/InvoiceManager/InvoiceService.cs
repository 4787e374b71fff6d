/*
 * Creates, reads, replaces and deletes sales factors of two types, proforma and invoice, each with
 * detail lines and discount rows, and for fast-food orders a daily order number kept in
 * FactorFast. A request passes FactorType and Validate, then FillAsync writes the header and
 * rebuilds the lines and discounts. SubmitAsync wraps this in a transaction with the
 * financial-year check and number allocation, while UpdateAsync first clears the old lines. Reads,
 * updates and deletes go through FindOwnAsync, so a user only reaches factors they created.
 */
using Application.Common.Enums;
using Application.Common.Helpers;
using Application.Common.Models;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.InvoiceManager;
using Domain.Constants;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using static Application.Common.Services.ReceiptTransferManager.ReceiptTransferService;

namespace Application.Features.InvoiceManager;

/// <summary>
/// فاکتور (Type 2) و پیش‌فاکتور (Type 5) با ردیف‌ها، تخفیف‌ها و شماره سفارش روزانه فست‌فود. هر کاربر
/// فقط اسناد خود را می‌خواند، ویرایش یا حذف می‌کند.
/// </summary>
public class InvoiceService(
    DataContext context,
    IInvoiceLookupService invoiceLookupService,
    ISettingListResolverService settingListResolverService,
    ILogger<InvoiceService> logger) : IInvoiceService
{
    /// <summary>پیش‌فاکتور — type=5</summary>
    private const int FACTOR_TYPE_PROFORMA = 5;

    /// <summary>فاکتور — type=2</summary>
    private const int FACTOR_TYPE_INVOICE = 2;

    /// <summary>
    /// Matching is case-insensitive, so "Invoice" and "INVOICE" both give 2. Null or any other text
    /// gives null, which SubmitAsync answers with 400 and GetByIdAsync and DeleteAsync answer with
    /// 404.
    /// </summary>
    private static int? FactorType(string? docType) => docType?.ToLowerInvariant() switch
    {
        "proforma" => FACTOR_TYPE_PROFORMA,
        "invoice" => FACTOR_TYPE_INVOICE,
        _ => null
    };

    /// <summary>
    /// Returns the first failing check's message, or null when all pass. Zero prices are allowed
    /// but zero quantities are not, and null Discounts count as none.
    /// </summary>
    private static string? Validate(SubmitInvoiceRequest? request)
    {
        if (request == null) return "بدنه درخواست خالی است";
        if (request.Lines == null || request.Lines.Count == 0) return "فاکتور باید حداقل یک ردیف کالا داشته باشد";
        if (request.Lines.Any(l => l.KalaId <= 0 || l.Quantity <= 0 || l.Price < 0)) return "کالا، مقدار بزرگ‌تر از صفر و قیمت نامنفی در هر ردیف الزامی است";
        if ((request.Discounts ?? []).Any(d => d.Amount < 0)) return "مبلغ تخفیف نمی‌تواند منفی باشد";
        return null;
    }

    /// <summary>
    /// The creator is part of the match, so another user's factor comes back null just like a
    /// missing one. The entity is tracked, so Update and Delete can change it.
    /// </summary>
    private Task<Factor?> FindOwnAsync(int id, int currentUserId, params int[] types)
        => context.Factors.FirstOrDefaultAsync(f => f.Id == id && types.Contains(f.Type) && f.CreatedUser == currentUserId);

    /// <summary>
    /// Writes the customer, date and lines of the request on the factor, with one ExtraFactor row per
    /// discount; TotalFactor is the lines less the discounts. Fails on an unknown discount type.
    /// </summary>
    private async Task<string?> FillAsync(Factor factor, SubmitInvoiceRequest request)
    {
        // Discount types keyed by Id serve both to reject unknown types and to copy each type's
        // HesabId onto the discount row.
        var discountTypes = (await invoiceLookupService.GetDiscountTypesAsync()).ToDictionary(t => t.Id);
        // Zero amounts are dropped here, so they need no valid type and create no row.
        var discounts = (request.Discounts ?? []).Where(d => d.Amount > 0).ToList();
        if (discounts.Any(d => !discountTypes.ContainsKey(d.TypeId)))
            return "نوع تخفیف نامعتبر است";

        // An empty date becomes today's Jalali date; otherwise ToEnglishDigits is applied and the
        // text is trimmed.
        var date = string.IsNullOrWhiteSpace(request.Date)
            ? PersianDateHelper.ToJalaliDateString(DateTime.Now)
            : ToEnglishDigits(request.Date).Trim();
        factor.FDate = factor.Date = date;
        factor.Desc = request.Description ?? "";
        // An id of zero or below means no account, so the walk-in name is used and HesabName stays
        // null.
        factor.HesabId = request.CustomerAccountId > 0 ? request.CustomerAccountId : null;
        factor.HesabName = factor.HesabId == null ? null
            : await context.HesabView.Where(h => h.ID == factor.HesabId).Select(h => h.FullName).FirstOrDefaultAsync();
        factor.CustomerName = factor.HesabId == null ? AppConstants.WalkInCustomerName : null;

        var lines = new List<FactorDetail>();
        foreach (var line in request.Lines)
        {
            // Ratio is fetched only when the resolved id is above zero; a null id fails that
            // comparison and leaves Ratio null.
            var unitId = await settingListResolverService.ResolveUnitIdAsync(line.UnitId, line.KalaId);
            lines.Add(new FactorDetail
            {
                KalaID = line.KalaId,
                UnitID = unitId,
                Ratio = unitId > 0 ? await settingListResolverService.GetUnitRatioAsync(unitId.Value) : null,
                Value = line.Quantity,
                Price = line.Price
            });
        }
        // Example: lines of 2 × 10000 and 1 × 5000 with a 3000 discount give 25000 − 3000 = 22000.
        factor.TotalFactor = lines.Sum(l => l.Value * l.Price) - discounts.Sum(d => d.Amount);
        // This first save gives a new factor its Id, or writes the changed header on update,
        // before the lines and discounts need FactorID.
        await context.SaveChangesAsync();

        lines.ForEach(l => l.FactorID = factor.Id);
        context.FactorDetails.AddRange(lines);
        context.ExtraFactors.AddRange(discounts.Select(d => new ExtraFactorEntity
        {
            FactorID = factor.Id,
            TypeExtraFactorId = d.TypeId,
            HesabId = discountTypes[d.TypeId].HesabId,
            Price = d.Amount
        }));
        await context.SaveChangesAsync();
        return null;
    }

    public async Task<OperationResult<InvoiceSubmitResultDto>> SubmitAsync(SubmitInvoiceRequest request, int currentUserId, string docType)
    {
        var type = FactorType(docType);
        var error = type == null ? "نوع سند نامعتبر است" : Validate(request);
        if (error != null)
            return OperationResult<InvoiceSubmitResultDto>.Fail(400, error);

        // Number allocation, the header, the lines and the fast-food row share one transaction. An
        // exception rolls all of it back, is logged and returns 500 with its message.
        await using var transaction = await context.Database.BeginTransactionAsync();
        try
        {
            // Only the latest financial year is checked; when none exists or it is closed, nothing
            // is written.
            var lastFinancialYear = await settingListResolverService.GetLatestFinancialYearAsync();
            if (lastFinancialYear == null || lastFinancialYear.State == FinancialYearState.Close)
                return OperationResult<InvoiceSubmitResultDto>.Fail(400, "سال مالی بسته می باشد.");

            var factor = new Factor
            {
                Type = type!.Value,
                Number = (await invoiceLookupService.GetNextInvoiceNumberAsync()).ToString(),
                Row = await invoiceLookupService.GetNextRowNumberAsync(),
                FinancialYearId = lastFinancialYear.Id,
                CreatedUser = currentUserId,
                CreatedTime = PersianDateHelper.ToJalaliDateTimeString(DateTime.Now),
                IsFastFood = request.IsFastFood ? 1 : 0
            };
            context.Factors.Add(factor);
            // An unknown discount type returns before any save, and leaving the block disposes the
            // transaction without a commit.
            error = await FillAsync(factor, request);
            if (error != null)
                return OperationResult<InvoiceSubmitResultDto>.Fail(400, error);

            // A fast-food order gets the day's next order number, counted over the factors of its date.
            if (request.IsFastFood)
            {
                // Needs the Date set by FillAsync and the Id from its save.
                factor.SefareshNumber = await invoiceLookupService.GetNextSefareshNumberAsync(factor.Date!);
                context.FactorFasts.Add(new FactorFast { FactorID = factor.Id, SefareshNumber = factor.SefareshNumber.Value });
                await context.SaveChangesAsync();
            }
            await transaction.CommitAsync();

            return OperationResult<InvoiceSubmitResultDto>.Success(new InvoiceSubmitResultDto
            {
                Id = factor.Id,
                Number = factor.Number,
                SefareshNumber = factor.SefareshNumber,
                TotalFactor = factor.TotalFactor ?? 0
            }, "سند با موفقیت ثبت شد", 200);
        }
        catch (Exception ex)
        {
            await transaction.RollbackAsync();
            logger.LogError(ex, "خطا در ثبت فاکتور. UserId: {UserId}, DocType: {DocType}", currentUserId, docType);
            return OperationResult<InvoiceSubmitResultDto>.Fail(500, $"خطای غیرمنتظره در ثبت سند رخ داد: {ex.Message}");
        }
    }

    public async Task<OperationResult<InvoiceDetailsDto>> GetByIdAsync(int id, int currentUserId, string docType)
    {
        var type = FactorType(docType);
        var factor = type == null ? null : await FindOwnAsync(id, currentUserId, type.Value);
        if (factor == null)
            return OperationResult<InvoiceDetailsDto>.Fail(404, "سند پیدا نشد یا دسترسی ندارید.");

        // The customer shown is the account name, else the walk-in name, else empty. Lines and
        // discounts come back sorted by their own ids.
        return OperationResult<InvoiceDetailsDto>.Success(new InvoiceDetailsDto
        {
            Id = factor.Id,
            Number = factor.Number ?? "",
            Date = factor.FDate,
            CustomerAccountId = factor.HesabId,
            CustomerName = factor.HesabName ?? factor.CustomerName ?? "",
            Description = factor.Desc,
            IsFastFood = factor.IsFastFood == 1,
            SefareshNumber = factor.SefareshNumber,
            TotalFactor = factor.TotalFactor ?? 0,
            Lines = await context.FactorDetails.Where(d => d.FactorID == id).OrderBy(d => d.ID)
                .Select(d => new InvoiceLineDto { KalaId = d.KalaID, UnitId = d.UnitID, Quantity = d.Value, Price = d.Price }).ToListAsync(),
            Discounts = await context.ExtraFactors.Where(e => e.FactorID == id).OrderBy(e => e.Id)
                .Select(e => new InvoiceDiscountDto { TypeId = e.TypeExtraFactorId, Amount = e.Price }).ToListAsync()
        }, "Success", 200);
    }

    /// <summary>
    /// The request is checked with the submit rules and may target either a proforma or an invoice
    /// the user created, so no docType is needed.
    /// </summary>
    public async Task<OperationResult<InvoiceUpdateResultDto>> UpdateAsync(UpdateInvoiceRequest request, int currentUserId)
    {
        var error = Validate(request);
        if (error != null)
            return OperationResult<InvoiceUpdateResultDto>.Fail(400, error);

        var factor = await FindOwnAsync(request.Id, currentUserId, FACTOR_TYPE_PROFORMA, FACTOR_TYPE_INVOICE);
        if (factor == null)
            return OperationResult<InvoiceUpdateResultDto>.Fail(404, "سند پیدا نشد یا دسترسی ندارید.");

        // Lines and discounts are replaced; number, type and the day's order number stay.
        await using var transaction = await context.Database.BeginTransactionAsync();
        // ExecuteDeleteAsync runs at once in the database inside the transaction. If FillAsync
        // then fails, the early return disposes the transaction uncommitted and the deleted rows
        // stay.
        await RemoveLinesAsync(factor.Id);
        error = await FillAsync(factor, request);
        if (error != null)
            return OperationResult<InvoiceUpdateResultDto>.Fail(400, error);
        await transaction.CommitAsync();

        return OperationResult<InvoiceUpdateResultDto>.Success(
            new InvoiceUpdateResultDto { Id = factor.Id, TotalFactor = factor.TotalFactor ?? 0 }, "سند با موفقیت ویرایش شد", 200);
    }

    /// <summary>
    /// These are set-based deletes that skip the change tracker, so detail or discount entities
    /// already loaded are not marked deleted.
    /// </summary>
    private async Task RemoveLinesAsync(int factorId)
    {
        await context.FactorDetails.Where(d => d.FactorID == factorId).ExecuteDeleteAsync();
        await context.ExtraFactors.Where(e => e.FactorID == factorId).ExecuteDeleteAsync();
    }

    /// <summary>
    /// Lines, discounts and the fast-food row are deleted before the factor itself, all in one
    /// transaction committed after the final save.
    /// </summary>
    public async Task<OperationResult<object>> DeleteAsync(int id, int currentUserId, string docType)
    {
        var type = FactorType(docType);
        var factor = type == null ? null : await FindOwnAsync(id, currentUserId, type.Value);
        if (factor == null)
            return OperationResult<object>.Fail(404, "سند پیدا نشد یا دسترسی ندارید.");

        await using var transaction = await context.Database.BeginTransactionAsync();
        await RemoveLinesAsync(id);
        await context.FactorFasts.Where(f => f.FactorID == id).ExecuteDeleteAsync();
        context.Factors.Remove(factor);
        await context.SaveChangesAsync();
        await transaction.CommitAsync();
        return OperationResult<object>.Success(id, "سند با موفقیت حذف شد.", 200);
    }
}
