using Application.Common.Models;

namespace Application.Common.Services.ReceiptVoucherManager;

public class ReceiptVoucherService : IReceiptVoucherService
{
    public Task<List<AccountListItemDto>> GetAccountsAsync(int currentUserId) => throw new NotImplementedException();

    public Task<List<BankAccountListItemDto>> GetBankAccountsAsync() => throw new NotImplementedException();

    public Task<List<BankNameListItemDto>> GetBankNamesAsync() => throw new NotImplementedException();

    public Task<int> GetNextReceiptNumberAsync() => throw new NotImplementedException();

    public Task<DefaultAccountsStatusDto> GetDefaultAccountsStatusAsync(int currentUserId) => throw new NotImplementedException();

    public Task<OperationResult<ReceiptVoucherSubmitResultDto>> SubmitAsync(SubmitReceiptVoucherRequest request, int currentUserId) => throw new NotImplementedException();
}
