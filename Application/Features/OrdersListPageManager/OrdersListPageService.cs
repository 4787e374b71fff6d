/*
 * Lists and deletes the current user's documents of three kinds for an orders list page.
 * GetOrdersAsync and DeleteOrderAsync map a case-insensitive docType string to the Factors table
 * for proforma or invoice, which are told apart by type code, or to the store receipt tables for
 * waybill. Every query and delete is filtered by CreatedUser matching currentUserId. The injected
 * DataContext is the only shared state. Lists hold at most 500 rows, newest id first, and deletes
 * report their outcome through DeleteOrderResult instead of throwing.
 */
using Application.Common.Extensions;
using Application.Common.Models;
using Application.Common.Services.OrdersListPageManager;
using Domain.Entities;
using Domain.Constants;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.OrdersListPageManager;

public class OrdersListPageService : IOrdersListPageService
{
    private readonly DataContext _context;

    /// <summary>پیش‌فاکتور — type=5</summary>
    private const int FACTOR_TYPE_PROFORMA = 5;

    /// <summary>فاکتور — type=2</summary>
    private const int FACTOR_TYPE_INVOICE = 2;

    /// <summary>حواله فروش — type=2</summary>
    private const int STORE_RECEIPT_TYPE_WAYBILL = 2;

    public OrdersListPageService(DataContext context)
    {
        _context = context;
    }

    public async Task<List<OrderListItemDto>> GetOrdersAsync(string docType, int currentUserId, bool fastFoodOnly = false)
    {
        // A null docType makes the ?. expression null, which falls to the discard arm and returns
        // an empty list, as any unknown string does; fastFoodOnly is ignored for waybills.
        return docType?.ToLowerInvariant() switch
        {
            "proforma" => await GetFactorOrdersAsync(FACTOR_TYPE_PROFORMA, currentUserId, fastFoodOnly),
            "invoice" => await GetFactorOrdersAsync(FACTOR_TYPE_INVOICE, currentUserId, fastFoodOnly),
            "waybill" => await GetStoreReceiptOrdersAsync(STORE_RECEIPT_TYPE_WAYBILL, currentUserId),
            _ => new List<OrderListItemDto>()
        };
    }

    public async Task<DeleteOrderResult> DeleteOrderAsync(string docType, int id, int currentUserId)
    {
        // A null or unknown docType returns an Invalid result without touching the database.
        return docType?.ToLowerInvariant() switch
        {
            "proforma" => await DeleteFactorOrderAsync(id, FACTOR_TYPE_PROFORMA, currentUserId),
            "invoice" => await DeleteFactorOrderAsync(id, FACTOR_TYPE_INVOICE, currentUserId),
            "waybill" => await DeleteStoreReceiptOrderAsync(id, STORE_RECEIPT_TYPE_WAYBILL, currentUserId),
            _ => DeleteOrderResult.Invalid("Invalid docType")
        };
    }

    private async Task<List<OrderListItemDto>> GetFactorOrdersAsync(int type, int currentUserId, bool fastFoodOnly)
    {
        // The projection runs as one query. ItemsCount sums detail Value in a correlated subquery,
        // and the cast to decimal? makes a factor with no details yield null, which becomes 0. If
        // CustomerName is empty or equals the walk-in constant, HesabName is shown instead.
        var result = await _context.Factors
            .Where(f => f.Type == type && f.CreatedUser == currentUserId && (!fastFoodOnly || f.IsFastFood == 1))
            .OrderByDescending(f => f.Id)
            .Select(f => new
            {
                f.Id,
                f.Number,
                Date = f.FDate,
                CustomerName = (!string.IsNullOrEmpty(f.CustomerName) && f.CustomerName != AppConstants.WalkInCustomerName)
                    ? f.CustomerName
                    : f.HesabName,
                TotalFactor = f.TotalFactor,
                ItemsCount = _context.FactorDetails
                    .Where(d => d.FactorID == f.Id)
                    .Sum(d => (decimal?)d.Value) ?? 0,
                SefareshNumber = f.SefareshNumber
            })
            .Take(500)
            .ToListAsync();

        // This second projection runs in memory and turns null text into empty strings and a null
        // total into 0; every row gets Status "confirmed".
        return result.Select(x => new OrderListItemDto
        {
            Id = x.Id,
            Number = x.Number ?? "",
            Date = x.Date ?? "",
            Customer = x.CustomerName ?? "",
            ItemsCount = x.ItemsCount,
            Amount = x.TotalFactor ?? 0,
            Status = "confirmed",
            SefareshNumber = x.SefareshNumber
        }).ToList();
    }

    private async Task<List<OrderListItemDto>> GetStoreReceiptOrdersAsync(int type, int currentUserId)
    {
        // Reads the receipt view without change tracking; the customer is TPeopleTitle, falling
        // back to HesabFullName when that is empty.
        var result = await _context.StoreReceiptViews
            .AsNoTracking()
            .Where(s => s.Type == type && s.CreatedUser == currentUserId)
            .OrderByDescending(s => s.ID)
            .Select(s => new
            {
                s.ID,
                s.ReceiptNumber,
                s.RDate,
                CustomerName = !string.IsNullOrEmpty(s.TPeopleTitle) ? s.TPeopleTitle : s.HesabFullName,
                ItemsCount = _context.StoreReceiptDetails
                    .Where(d => d.StoreReceiptID == s.ID)
                    .Sum(d => (decimal?)d.Value) ?? 0
            })
            .Take(500)
            .ToListAsync();

        // Amount is always 0 and SefareshNumber is left unset, because the view projection carries
        // neither.
        return result.Select(x => new OrderListItemDto
        {
            Id = x.ID,
            Number = x.ReceiptNumber ?? "",
            Date = x.RDate ?? "",
            Customer = x.CustomerName ?? "",
            ItemsCount = x.ItemsCount,
            Amount = 0,
            Status = "confirmed"
        }).ToList();
    }

    /// <summary>
    /// Deletes a Factor (proforma/invoice) from the orders list.
    /// </summary>
    private async Task<DeleteOrderResult> DeleteFactorOrderAsync(int id, int type, int currentUserId)
    {
        try
        {
            // Matching on type and creator as well as id means, for example, an invoice id sent
            // with docType "proforma" returns NotFound.
            var factor = await _context.Factors
                .FirstOrDefaultAsync(f => f.Id == id && f.Type == type && f.CreatedUser == currentUserId);

            if (factor == null)
                return DeleteOrderResult.NotFound("Order not found");

            // Remove only stages the deletion; nothing is written until SaveChangesAsync.
            _context.Factors.Remove(factor);
            await _context.SaveChangesAsync();
            return DeleteOrderResult.Success("Success");
        }
        catch (Exception ex)
        {
            // Any exception, including one from SaveChangesAsync, becomes an Error result carrying
            // its message.
            return DeleteOrderResult.Error(ex.Message);
        }
    }

    /// <summary>
    /// Deletes a StoreReceipt (waybill/حواله) from the orders list.
    /// </summary>
    private async Task<DeleteOrderResult> DeleteStoreReceiptOrderAsync(int id, int type, int currentUserId)
    {
        try
        {
            // Include loads the detail rows so they can be removed explicitly along with the
            // header.
            var storeReceipt = await _context.StoreReceipts
                .Include(s => s.Details)
                .FirstOrDefaultAsync(s => s.ID == id && s.Type == type && s.CreatedUser == currentUserId);

            if (storeReceipt == null)
                return DeleteOrderResult.NotFound("حواله پیدا نشد یا دسترسی ندارید.");

            // Details and header are deleted in the same SaveChangesAsync call, so both are sent
            // to the database together.
            _context.StoreReceiptDetails.RemoveRange(storeReceipt.Details);
            _context.StoreReceipts.Remove(storeReceipt);
            await _context.SaveChangesAsync();
            return DeleteOrderResult.Success("حواله با موفقیت حذف شد.");
        }
        catch (Exception ex)
        {
            // As with factors, failures are reported as an Error result rather than rethrown.
            return DeleteOrderResult.Error(ex.Message);
        }
    }
}
