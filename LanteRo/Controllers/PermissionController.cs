/*
 * Answers whether the current user holds add permission for the form named by latinName by asking
 * IPermissionCheckService with that name and the user's id, and returns its answer as data.result
 * in the usual envelope; a failure is logged with the name and answered with a 500.
 */
using Application.Common.Services.CurrentUser;
using Application.Common.Services.InvoiceDocumentManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class PermissionController : ControllerBase
{
    private readonly IPermissionCheckService _permissionCheckService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<PermissionController> _logger;

    public PermissionController(IPermissionCheckService permissionCheckService, ICurrentUserService currentUserService, ILogger<PermissionController> logger)
    {
        _permissionCheckService = permissionCheckService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    /// <summary>
    /// Whether the current user may open the form of latinName to add to it, as its tile does.
    /// </summary>
    [HttpGet]
    [Route("HasPermission")]
    public async Task<IActionResult> HasPermission([FromQuery] string latinName)
    {
        try
        {
            // A refused permission is still a 200 that carries the service's answer; this action
            // fails only when an exception is thrown.
            var result = await _permissionCheckService.HasAddPermissionAsync(latinName, _currentUserService.GetCurrentUserId());
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action HasPermission. LatinName: {LatinName}", latinName);
            return StatusCode(500, new { code = 500, message = "خطا در بررسی دسترسی. لطفا مجددا تلاش کنید." });
        }
    }
}
