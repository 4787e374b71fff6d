/*
 * Serves the coding pages' two reads, the categories and the items of one category or of all, from
 * ICodingService, each wrapped in the { code, message, data: { result } } envelope; any exception
 * is logged and answered with a 500 and a fixed Persian message.
 */
using Application.Common.Services.CodingManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class CodingController : ControllerBase
{
    private readonly ICodingService _codingService;
    private readonly ILogger<CodingController> _logger;

    public CodingController(ICodingService codingService, ILogger<CodingController> logger)
    {
        _codingService = codingService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetCategories")]
    public async Task<IActionResult> GetCategories()
    {
        try
        {
            // No user id is passed here, unlike the ledger, order and invoice reads.
            var result = await _codingService.GetCodingCategoriesAsync();
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetCategories");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت دسته‌بندی‌های کدینگ. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpGet]
    [Route("GetItems")]
    public async Task<IActionResult> GetItems([FromQuery] int? categoryId)
    {
        try
        {
            // Without categoryId every item is listed.
            var result = await _codingService.GetCodingListAsync(categoryId);
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            // The category id is logged as a structured property, so a failing filtered call can
            // be told apart from an unfiltered one, which logs it as null.
            _logger.LogError(ex, "خطا در Action GetItems. CategoryId: {CategoryId}", categoryId);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت آیتم‌های کدینگ. لطفا مجددا تلاش کنید." });
        }
    }
}
