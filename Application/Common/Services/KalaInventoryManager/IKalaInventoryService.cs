/*
 * Two async reads: inventory categories and inventory items, the latter taking a nullable
 * groupKalaId.
 */
using Application.Common.Models;

namespace Application.Common.Services.KalaInventoryManager;

/// <summary>
/// سرویس موجودی کالا.
/// </summary>
public interface IKalaInventoryService
{
    Task<List<KalaInventoryCategoryDto>> GetCategoriesAsync();
    Task<List<KalaInventoryItemDto>> GetKalaInventoryAsync(int? groupKalaId);
}
