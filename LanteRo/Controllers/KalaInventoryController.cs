/*
 * Serves the stock page's product groups and its products with their stock, optionally narrowed to
 * one group, from IKalaInventoryService in the usual envelope, with a logged 500 on failure. The
 * tests expect the groups offered to be those listed by the GroupListFast setting, each once, and
 * the narrowed list to hold only products linked to that group.
 */
using Application.Common.Services.KalaInventoryManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class KalaInventoryController : ControllerBase
{
    private readonly IKalaInventoryService _kalaInventoryService;
    private readonly ILogger<KalaInventoryController> _logger;

    public KalaInventoryController(IKalaInventoryService kalaInventoryService, ILogger<KalaInventoryController> logger)
    {
        _kalaInventoryService = kalaInventoryService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetCategories")]
    public async Task<IActionResult> GetCategories()
    {
        try
        {
            // No user id is passed for the groups or the items.
            var result = await _kalaInventoryService.GetCategoriesAsync();
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetCategories");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت گروه‌های کالا. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpGet]
    [Route("GetItems")]
    public async Task<IActionResult> GetItems([FromQuery] int? groupKalaId)
    {
        try
        {
            // Without groupKalaId every product is listed.
            var result = await _kalaInventoryService.GetKalaInventoryAsync(groupKalaId);
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            // The group id is logged as a structured property; an unfiltered call logs it as null.
            _logger.LogError(ex, "خطا در Action GetItems. GroupKalaId: {GroupKalaId}", groupKalaId);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت موجودی کالا. لطفا مجددا تلاش کنید." });
        }
    }
}
