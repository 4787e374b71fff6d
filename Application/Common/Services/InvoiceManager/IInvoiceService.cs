/*
 * Invoice operations: submit, fetch by id, update and delete, each returning an OperationResult.
 * Submit, fetch and delete take a docType string, while update takes none.
 */
using Application.Common.Models;

namespace Application.Common.Services.InvoiceManager;

public interface IInvoiceService
{
    Task<OperationResult<InvoiceSubmitResultDto>> SubmitAsync(SubmitInvoiceRequest request, int currentUserId, string docType);

    Task<OperationResult<InvoiceDetailsDto>> GetByIdAsync(int id, int currentUserId, string docType);

    Task<OperationResult<InvoiceUpdateResultDto>> UpdateAsync(UpdateInvoiceRequest request, int currentUserId);

    Task<OperationResult<object>> DeleteAsync(int id, int currentUserId, string docType);
}
