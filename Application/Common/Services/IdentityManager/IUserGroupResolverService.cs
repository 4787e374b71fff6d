namespace Application.Common.Services.IdentityManager;

/// <summary>
/// Resolves by the int user id from ICurrentUserService.GetCurrentUserId.
/// </summary>
public interface IUserGroupResolverService
{
    /// <summary>
    /// شماره گروه کاربر را اگر UserUGroup داشته باشد برمی‌گرداند وگرنه null.
    /// </summary>
    Task<int?> GetUserGroupIdAsync(int userId);
}
