/*
 * Returns the current user's id as an integer for callers needing identity.
 */
namespace Application.Common.Services.CurrentUser;

public interface ICurrentUserService
{
    int GetCurrentUserId();
}
