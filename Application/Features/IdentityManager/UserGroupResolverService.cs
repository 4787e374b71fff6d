/*
 * Looks up the user group ID of a user by user ID, with a single query on the AppUser set.
 */
using Application.Common.Services.IdentityManager;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.IdentityManager;

public class UserGroupResolverService(IQueryContext context) : IUserGroupResolverService
{
    public async Task<int?> GetUserGroupIdAsync(int userId)
    {
        // Yields null when no user has the given ID.
        return await context.Set<AppUser>()
            .Where(u => u.ID == userId)
            .Select(u => u.UserGroupID)
            .FirstOrDefaultAsync();
    }
}
