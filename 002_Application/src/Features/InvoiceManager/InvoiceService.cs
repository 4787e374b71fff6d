using Application.Common.Models;
using Application.Common.Services.InvoiceManager;

namespace Application.Features.InvoiceManager;

public class InvoiceService : IInvoiceService
{
    public Task<OperationResult<InvoiceSubmitResultDto>> SubmitAsync(SubmitInvoiceRequest request, int currentUserId, string docType) => throw new NotImplementedException();

    public Task<OperationResult<InvoiceDetailsDto>> GetByIdAsync(int id, int currentUserId, string docType) => throw new NotImplementedException();

    public Task<OperationResult<InvoiceUpdateResultDto>> UpdateAsync(UpdateInvoiceRequest request, int currentUserId) => throw new NotImplementedException();

    public Task<OperationResult<object>> DeleteAsync(int id, int currentUserId, string docType) => throw new NotImplementedException();
}
