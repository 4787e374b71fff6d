using Application.Common.Models;
using Application.Common.Services.LedgerManager;

namespace Application.Features.LedgerManager;

public class LedgerService : ILedgerService
{
    public Task<List<FinancialYearItemDto>> GetFinancialYearsAsync() => throw new NotImplementedException();

    public Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId) => throw new NotImplementedException();

    public Task<AccountItemDto> GetAccountAsync(int accountId) => throw new NotImplementedException();

    public Task<LedgerDetailResultDto> GetLedgerDetailAsync(int accountId, int? financialYearId, string? dateFrom, string? dateTo) => throw new NotImplementedException();
}
