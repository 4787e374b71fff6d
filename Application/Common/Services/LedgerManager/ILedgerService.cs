/*
 * Ledger queries: financial years, accounts for a given user, one account, and an account's ledger
 * detail over optional year and string date bounds.
 */
using Application.Common.Models;

namespace Application.Common.Services.LedgerManager;

public interface ILedgerService
{
    Task<List<FinancialYearItemDto>> GetFinancialYearsAsync();
    Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId);
    Task<AccountItemDto?> GetAccountAsync(int accountId);
    Task<LedgerDetailResultDto> GetLedgerDetailAsync(int accountId, int? financialYearId, string? dateFrom, string? dateTo);
}
