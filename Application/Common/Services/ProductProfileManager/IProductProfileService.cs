/*
 * Fetches one product profile by numeric id or by barcode, with nullable results.
 */
using Application.Common.Models;

namespace Application.Common.Services.ProductProfileManager;

public interface IProductProfileService
{
    Task<ProductProfileDto?> GetProductAsync(int id);
    Task<ProductProfileDto?> GetProductByBarcodeAsync(string barcode);
}
