/*
 * Waybill operations: submit, fetch by id, update and delete, each taking the current user's id
 * and returning an OperationResult with an operation-specific payload.
 */
using Application.Common.Models;

namespace Application.Common.Services.WaybillManager;

public interface IWaybillService
{
    Task<OperationResult<WaybillSubmitResultDto>> SubmitAsync(SubmitWaybillRequest request, int currentUserId);

    Task<OperationResult<WaybillDetailsDto>> GetByIdAsync(int id, int currentUserId);
    
    Task<OperationResult<WaybillUpdateResultDto>> UpdateAsync(UpdateWaybillRequest request, int currentUserId);
    
    Task<OperationResult<object>> DeleteAsync(int id, int currentUserId);
}
