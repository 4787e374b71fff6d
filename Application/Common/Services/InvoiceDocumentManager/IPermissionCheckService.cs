/*
 * Answers asynchronously whether a user may add, edit or delete for a given latin name.
 */
namespace Application.Common.Services.InvoiceDocumentManager;

public interface IPermissionCheckService
{
    Task<bool> HasAddPermissionAsync(string latinName, int userId);
    Task<bool> HasEditPermissionAsync(string latinName, int userId);
    Task<bool> HasDeletePermissionAsync(string latinName, int userId);
}
