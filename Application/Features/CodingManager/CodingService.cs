/*
 * Reads coding categories and coding items as untracked lists for lookups, mapping a null name or
 * code to an empty string. Categories are ordered by ID and items by Code. An item's CategoryId
 * holds the Id of a category from the first list, so a caller can fetch the categories first and
 * then pass one to filter the items.
 */
using Application.Common.Models;
using Application.Common.Services.CodingManager;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.CodingManager;

public class CodingService(DataContext context) : ICodingService
{
    public async Task<List<CodingCategoryListItemDto>> GetCodingCategoriesAsync()
    {
        return await context.CodingCategory
            .AsNoTracking()
            .OrderBy(c => c.ID)
            .Select(c => new CodingCategoryListItemDto { Id = c.ID, Name = c.Name ?? "" })
            .ToListAsync();
    }

    /// <summary>
    /// A category id that matches no items yields an empty list.
    /// </summary>
    public async Task<List<CodingListItemDto>> GetCodingListAsync(int? categoryId)
    {
        // Without a category every item is listed.
        return await context.Coding
            .AsNoTracking()
            .Where(c => categoryId == null || c.CodingCategoryId == categoryId)
            .OrderBy(c => c.Code)
            .Select(c => new CodingListItemDto
            {
                Id = c.ID,
                CategoryId = c.CodingCategoryId,
                Code = c.Code ?? "",
                Name = c.Name ?? ""
            })
            .ToListAsync();
    }
}
