using Application.Common.Models;
using Application.Common.Services.WaybillManager;

namespace Application.Features.WaybillManager;

public class WaybillService : IWaybillService
{
    public Task<OperationResult<WaybillSubmitResultDto>> SubmitAsync(SubmitWaybillRequest request, int currentUserId) => throw new NotImplementedException();

    public Task<OperationResult<WaybillDetailsDto>> GetByIdAsync(int id, int currentUserId) => throw new NotImplementedException();

    public Task<OperationResult<WaybillUpdateResultDto>> UpdateAsync(UpdateWaybillRequest request, int currentUserId) => throw new NotImplementedException();

    public Task<OperationResult<object>> DeleteAsync(int id, int currentUserId) => throw new NotImplementedException();
}
