using Application.Common.Models.Security;

namespace Application.Common.Services.SecurityManager;

public interface ISecurityService
{
    /// <summary>
    /// دسترسی‌های ثبت‌شده برای گروه کاربری.
    /// </summary>
    Task<List<UserPermissionItemDto>> GetUserPermissionsAsync(int userGroupId, CancellationToken cancellationToken);
}
