using Application.Common.Extensions;
using Application.Common.Models;

namespace Application.Common.Services.OrdersListPageManager;

/// <summary>
/// سرویس واکشی اسناد برای بخش لیست سفارشات و حذف سفارش.
/// </summary>
public interface IOrdersListPageService
{
    /// <param name="docType">نوع سند: فرمتهای بنیادی سفارش</param>
    /// <param name="currentUserId">شماره کاربر جاری</param>
    /// <param name="fastFoodOnly">فقط سفارشهای فست فود — فلگ FastFood = true</param>
    Task<List<OrderListItemDto>> GetOrdersAsync(string docType, int currentUserId, bool fastFoodOnly = false);

    /// <param name="docType">نوع سند از URL route</param>
    /// <param name="id">شماره سند</param>
    /// <param name="currentUserId">شماره کاربر جاری</param>
    Task<DeleteOrderResult> DeleteOrderAsync(string docType, int id, int currentUserId);
}
