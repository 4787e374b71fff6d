/*
 * Creates, reads, updates and deletes waybills for the current user through IWaybillService,
 * passing that user's id with each call. Each service answer is an OperationResult turned into the
 * response by ToActionResult, so status and message come from the service. The controller itself
 * adds only a 400 for a missing body and a logged 500 for an exception.
 */
using Application.Common.Models;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.WaybillManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class WaybillController : ControllerBase
{
    private readonly IWaybillService _waybillService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<WaybillController> _logger;

    public WaybillController(IWaybillService waybillService, ICurrentUserService currentUserService, ILogger<WaybillController> logger)
    {
        _waybillService = waybillService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    [HttpPost]
    [Route("Submit")]
    public async Task<IActionResult> Submit([FromBody] SubmitWaybillRequest? request)
    {
        try
        {
            // A missing body is refused with a 400 before the service is called or the user is
            // looked up.
            if (request == null)
            {
                return BadRequest(new { code = 400, message = "بدنه درخواست خالی است" });
            }

            return this.ToActionResult(await _waybillService.SubmitAsync(request, _currentUserService.GetCurrentUserId()));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطای غیرمنتظره در Action Submit");
            return StatusCode(500, new { code = 500, message = "خطای غیرمنتظره در ثبت حواله رخ داد. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("{id:int}")]
    public async Task<IActionResult> Get(int id)
    {
        try
        {
            // Get and Delete share the {id:int} template and differ only by HTTP method.
            return this.ToActionResult(await _waybillService.GetByIdAsync(id, _currentUserService.GetCurrentUserId()));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action Get. Id: {Id}", id);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت حواله. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpPut]
    [Route("Update")]
    public async Task<IActionResult> Update([FromBody] UpdateWaybillRequest? request)
    {
        try
        {
            if (request == null)
            {
                return BadRequest(new { code = 400, message = "بدنه درخواست خالی است" });
            }

            // The route carries no id, so the service gets only the body and the user id.
            return this.ToActionResult(await _waybillService.UpdateAsync(request, _currentUserService.GetCurrentUserId()));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطای غیرمنتظره در Action Update");
            return StatusCode(500, new { code = 500, message = "خطای غیرمنتظره در ویرایش حواله رخ داد. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpDelete]
    [Route("{id:int}")]
    public async Task<IActionResult> Delete(int id)
    {
        try
        {
            return this.ToActionResult(await _waybillService.DeleteAsync(id, _currentUserService.GetCurrentUserId()));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action Delete. Id: {Id}", id);
            return StatusCode(500, new { code = 500, message = "خطا در حذف حواله. لطفا مجددا تلاش کنید." });
        }
    }
}
