/*
 * Serves the account ledger: the list of financial years, the accounts a user may pick (delegated
 * to the receipt voucher service), one account's code and name, and an account's detail rows with
 * a running balance. All reads are no-tracking queries. GetLedgerDetailAsync joins document rows
 * to their documents and filters by an optional year and date range, then computes balances in
 * memory in the query's order.
 */
using Application.Common.Enums;
using Application.Common.Models;
using Application.Common.Services.LedgerManager;
using Application.Common.Services.ReceiptVoucherManager;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.LedgerManager;

public class LedgerService(DataContext context, IReceiptVoucherService receiptVoucherService) : ILedgerService
{
    public async Task<List<FinancialYearItemDto>> GetFinancialYearsAsync()
    {
        // Newest year comes first by ID; a null State is read as 1 before the cast to
        // FinancialYearState.
        return await context.FinancialYear
            .AsNoTracking()
            .OrderByDescending(f => f.ID)
            .Select(f => new FinancialYearItemDto
            {
                Id = f.ID,
                StartDate = f.StartDate ?? "",
                EndDate = f.EndDate ?? "",
                State = (FinancialYearState)(f.State ?? 1)
            })
            .ToListAsync();
    }

    /// <summary>The same accounts the receipt voucher lists for the user.</summary>
    public Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId)
        => receiptVoucherService.GetAccountsAsync(currentUserId);

    /// <summary>
    /// Returns null when no account has that ID; a null Code or FullName becomes an empty string.
    /// </summary>
    public async Task<AccountItemDto?> GetAccountAsync(int accountId)
    {
        return await context.HesabView
            .AsNoTracking()
            .Where(h => h.ID == accountId)
            .Select(h => new AccountItemDto { Id = h.ID, Code = h.Code ?? "", Name = h.FullName ?? "" })
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Both date bounds are inclusive and are skipped when empty, and a null financialYearId takes
    /// every year. Each row's Price lands in Credit when SignBestan is set and in Debit otherwise,
    /// so one of the two is always zero.
    /// </summary>
    public async Task<LedgerDetailResultDto> GetLedgerDetailAsync(int accountId, int? financialYearId, string? dateFrom, string? dateTo)
    {
        // Jalali dates are yyyy/MM/dd strings, so they compare in date order as text.
        var rows = await context.AccDocumentDetails
            .AsNoTracking()
            .Where(d => d.HesabID == accountId)
            .Join(context.AccDocuments, d => d.AccDocumentID, a => a.ID, (d, a) => new { d, a })
            .Where(x => financialYearId == null || x.a.FinancialYearId == financialYearId)
            .Where(x => string.IsNullOrEmpty(dateFrom) || string.Compare(x.a.RDate, dateFrom) >= 0)
            .Where(x => string.IsNullOrEmpty(dateTo) || string.Compare(x.a.RDate, dateTo) <= 0)
            .OrderBy(x => x.a.RDate).ThenBy(x => x.a.RNumber).ThenBy(x => x.d.ID)
            .Select(x => new LedgerDetailRowDto
            {
                DocumentId = x.a.ID,
                DocumentNumber = x.a.RNumber,
                Date = x.a.RDate ?? "",
                Description = x.d.Description ?? "",
                Debit = x.d.SignBestan ? 0 : x.d.Price,
                Credit = x.d.SignBestan ? x.d.Price : 0
            })
            .ToListAsync();

        // Running balance: debit minus credit, row by row.
        decimal balance = 0;
        // The running balance depends on the sort above: date, then document number, then detail
        // ID. Example: debit 1000, credit 400 and debit 200 give balances of 1000, 600 and 800,
        // and the final 800 equals TotalDebit 1200 less TotalCredit 400.
        foreach (var row in rows)
        {
            balance += row.Debit - row.Credit;
            row.Balance = balance;
        }

        return new LedgerDetailResultDto
        {
            Rows = rows,
            TotalDebit = rows.Sum(r => r.Debit),
            TotalCredit = rows.Sum(r => r.Credit),
            Balance = balance
        };
    }
}
