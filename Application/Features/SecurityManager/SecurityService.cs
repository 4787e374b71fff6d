/*
 * Lists the form permissions of one user group from UserGroupPermission, read without tracking.
 */
using Application.Common.Models.Security;
using Application.Common.Services.SecurityManager;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.SecurityManager;

public class SecurityService(IQueryContext context) : ISecurityService
{
    public async Task<List<UserPermissionItemDto>> GetUserPermissionsAsync(int userGroupId, CancellationToken cancellationToken)
    {
        // A null LatinName becomes empty and a null Add, Edit or Delete flag becomes false, so an
        // unset flag reads as denied.
        return await context.Set<UserGroupPermission>()
            .AsNoTracking()
            .Where(p => p.UserGroupID == userGroupId)
            .Select(p => new UserPermissionItemDto
            {
                LatinName = p.LatinName ?? "",
                AddState = p.AddState ?? false,
                EditState = p.EditState ?? false,
                DeleteState = p.DeleteState ?? false
            })
            .ToListAsync(cancellationToken);
    }
}
