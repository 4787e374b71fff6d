/*
 * Answers whether a user may add, edit or delete on the screen named by latinName. It resolves the
 * user's group, loads that group's permissions from ISecurityService and reads one flag from the
 * entry whose LatinName matches. The three public methods differ only in the flag they pass to
 * HasPermissionAsync.
 */
using Application.Common.Models.Security;
using Application.Common.Services.IdentityManager;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.SecurityManager;

namespace Application.Features.InvoiceDocumentManager;

public class PermissionCheckService(
    IUserGroupResolverService userGroupResolverService,
    ISecurityService securityService) : IPermissionCheckService
{
    public Task<bool> HasAddPermissionAsync(string latinName, int userId)
        => HasPermissionAsync(latinName, userId, p => p.AddState);

    public Task<bool> HasEditPermissionAsync(string latinName, int userId)
        => HasPermissionAsync(latinName, userId, p => p.EditState);

    public Task<bool> HasDeletePermissionAsync(string latinName, int userId)
        => HasPermissionAsync(latinName, userId, p => p.DeleteState);

    /// <summary>
    /// Returns false, rather than throwing, when the user has no group or no entry matches
    /// latinName. The match uses ordinal, case-sensitive string equality, and the first match wins
    /// if names repeat.
    /// </summary>
    private async Task<bool> HasPermissionAsync(
        string latinName,
        int userId,
        Func<UserPermissionItemDto, bool> stateSelector)
    {
        var userGroupId = await userGroupResolverService.GetUserGroupIdAsync(userId);
        if (userGroupId is null) return false;

        // A default token is passed, so this lookup cannot be cancelled by the caller.
        var permissions = await securityService.GetUserPermissionsAsync(userGroupId.Value, default);
        var permission = permissions.FirstOrDefault(p => p.LatinName == latinName);
        return permission is not null && stateSelector(permission);
    }
}
