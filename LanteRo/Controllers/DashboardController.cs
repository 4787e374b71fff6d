/*
 * Answers the dashboard's KPI request by sending a GetDashboardKpisRequest with the current user's
 * id through MediatR, so the work is done by the handler MediatR resolves for that request; the
 * result goes out in the usual success envelope, and any exception becomes a logged 500.
 */
using Application.Common.Services.CurrentUser;
using Application.Features.DashboardManager.Queries;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class DashboardController : ControllerBase
{
    private readonly IMediator _mediator;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<DashboardController> _logger;

    public DashboardController(IMediator mediator, ICurrentUserService currentUserService, ILogger<DashboardController> logger)
    {
        _mediator = mediator;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetKpis")]
    public async Task<IActionResult> GetKpis()
    {
        try
        {
            // The user id is read inside the try, so a failure to resolve the current user is also
            // answered with the 500 envelope instead of escaping the action.
            var result = await _mediator.Send(new GetDashboardKpisRequest { CurrentUserId = _currentUserService.GetCurrentUserId() });
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetKpis");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت شاخص‌های داشبورد. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }
}
