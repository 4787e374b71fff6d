/*
 * Backs the ledger page: the financial years and accounts to choose from, one account's header,
 * and the detail rows of an account, all from ILedgerService. Only the account list is asked for
 * per current user. The single-account and detail reads take the account id from the query as
 * given. Success uses the usual envelope, a missing account is a 404, and any exception is logged,
 * with the account id where there is one, and answered with a 500.
 */
using Application.Common.Services.CurrentUser;
using Application.Common.Services.LedgerManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class LedgerController : ControllerBase
{
    private readonly ILedgerService _ledgerService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<LedgerController> _logger;

    public LedgerController(ILedgerService ledgerService, ICurrentUserService currentUserService, ILogger<LedgerController> logger)
    {
        _ledgerService = ledgerService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetFinancialYears")]
    public async Task<IActionResult> GetFinancialYears()
    {
        try
        {
            var result = await _ledgerService.GetFinancialYearsAsync();
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetFinancialYears");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت سال‌های مالی. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpGet]
    [Route("GetAccounts")]
    public async Task<IActionResult> GetAccounts()
    {
        try
        {
            // The account list is the only ledger read here that is narrowed by the current user's
            // id.
            var result = await _ledgerService.GetAccountsAsync(_currentUserService.GetCurrentUserId());
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetAccounts");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت لیست حساب‌ها. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpGet]
    [Route("GetAccount")]
    public async Task<IActionResult> GetAccount([FromQuery] int accountId)
    {
        try
        {
            var result = await _ledgerService.GetAccountAsync(accountId);
            // A null result means there is no such account, and it is answered with a 404 and its
            // own Persian message instead of a 200 with an empty result.
            if (result == null)
            {
                return NotFound(new { code = 404, message = "حساب یافت نشد" });
            }

            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetAccount. AccountId: {AccountId}", accountId);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت حساب. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("GetLedgerDetail")]
    public async Task<IActionResult> GetLedgerDetail([FromQuery] int accountId, [FromQuery] int? financialYearId, [FromQuery] string? dateFrom, [FromQuery] string? dateTo)
    {
        try
        {
            // financialYearId, dateFrom and dateTo are optional and passed on as received, the
            // dates as raw strings with no parsing or format check in this action.
            var result = await _ledgerService.GetLedgerDetailAsync(accountId, financialYearId, dateFrom, dateTo);
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetLedgerDetail. AccountId: {AccountId}", accountId);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت ریز حساب. لطفا مجددا تلاش کنید." });
        }
    }
}
