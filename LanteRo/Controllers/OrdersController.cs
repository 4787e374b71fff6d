/*
 * Lists and deletes the current user's documents of one docType through IOrdersListPageService.
 * Listing wraps the service result in the usual envelope. Deleting maps the service's
 * DeleteOrderStatus to an HTTP code in the action itself, rather than through an OperationResult,
 * and passes on the service's message. Exceptions in either action are logged with docType and
 * answered with a 500.
 */
using Application.Common.Extensions;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.OrdersListPageManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

/// <summary>
/// The current user's proformas, invoices and waybills (docType proforma, invoice or waybill).
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class OrdersController : ControllerBase
{
    private readonly IOrdersListPageService _ordersListPageService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<OrdersController> _logger;

    public OrdersController(IOrdersListPageService ordersListPageService, ICurrentUserService currentUserService, ILogger<OrdersController> logger)
    {
        _ordersListPageService = ordersListPageService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetOrders/{docType}")]
    public async Task<IActionResult> GetOrders(string docType, [FromQuery] bool fastFoodOnly = false)
    {
        try
        {
            // fastFoodOnly defaults to false when the query leaves it out, and it is passed to the
            // service with docType and the user id.
            var result = await _ordersListPageService.GetOrdersAsync(docType, _currentUserService.GetCurrentUserId(), fastFoodOnly);
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetOrders. DocType: {DocType}", docType);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت لیست سفارشات. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpDelete]
    [Route("{docType}/{id:int}")]
    public async Task<IActionResult> Delete(string docType, int id)
    {
        try
        {
            var result = await _ordersListPageService.DeleteOrderAsync(docType, id, _currentUserService.GetCurrentUserId());
            // Success gives 200, NotFound 404 and InvalidDocType 400; any other status value falls
            // to 500.
            var code = result.Status switch
            {
                DeleteOrderStatus.Success => 200,
                DeleteOrderStatus.NotFound => 404,
                DeleteOrderStatus.InvalidDocType => 400,
                _ => 500
            };
            // The same code is used as the HTTP status and in the body, and the message is
            // whatever the service set, for failures as well as success.
            return StatusCode(code, new { code = code, message = result.Message });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action Delete. DocType: {DocType}, Id: {Id}", docType, id);
            return StatusCode(500, new { code = 500, message = "خطا در حذف سند. لطفا مجددا تلاش کنید." });
        }
    }
}
