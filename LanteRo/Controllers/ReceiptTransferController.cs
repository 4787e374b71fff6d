/*
 * Exposes HTTP endpoints under api/ReceiptTransfer for recording and deleting receipt transfers,
 * and for the lookup data a transfer form loads. Each action reads the caller's user id from the
 * current-user service where the service call takes one. It then delegates to the transfer or
 * voucher service and wraps the outcome in an anonymous object carrying code, message and data.
 * Account lists come from the voucher service, while numbering, balances, submission and deletion
 * go through the transfer service. Any exception is logged and turned into a 500 response with a
 * fixed message, so exception details are not returned to the caller.
 */
using Application.Common.Models;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.ReceiptTransferManager;
using Application.Common.Services.ReceiptVoucherManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ReceiptTransferController : ControllerBase
{
    /// <summary>
    /// Handles numbering, balance lookup, submission and deletion for this controller.
    /// </summary>
    private readonly IReceiptTransferService _receiptTransferService;
    /// <summary>
    /// Used here only for the account and bank-account lists, which are the same calls the voucher
    /// controller makes.
    /// </summary>
    private readonly IReceiptVoucherService _receiptVoucherService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<ReceiptTransferController> _logger;

    public ReceiptTransferController(
        IReceiptTransferService receiptTransferService,
        IReceiptVoucherService receiptVoucherService,
        ICurrentUserService currentUserService,
        ILogger<ReceiptTransferController> logger)
    {
        _receiptTransferService = receiptTransferService;
        _receiptVoucherService = receiptVoucherService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    [HttpGet]
    [Route("GetAccounts")]
    public async Task<IActionResult> GetAccounts()
    {
        try
        {
            // The account list is scoped to the caller, so the user id is resolved before the
            // query.
            var currentUserId = _currentUserService.GetCurrentUserId();
            var result = await _receiptVoucherService.GetAccountsAsync(currentUserId);
            // Successful reads share one envelope: code 200, message "Success", and the payload
            // nested under data.result.
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetAccounts");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت لیست حساب‌ها. لطفا صفحه را مجددا بارگذاری کنید." });
        }
    }

    [HttpGet]
    [Route("GetBankAccounts")]
    public async Task<IActionResult> GetBankAccounts()
    {
        try
        {
            // No user id is passed here, so every caller receives the same bank-account list.
            var result = await _receiptVoucherService.GetBankAccountsAsync();
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetBankAccounts");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت لیست حساب‌های بانکی. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("GetNextReceiptNumber")]
    public async Task<IActionResult> GetNextReceiptNumber()
    {
        try
        {
            var result = await _receiptTransferService.GetNextReceiptNumberAsync();
            // Unlike the list endpoints, the value sits under data.nextReceiptNumber rather than
            // data.result.
            return Ok(new { code = 200, message = "Success", data = new { nextReceiptNumber = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetNextReceiptNumber");
            return StatusCode(500, new { code = 500, message = "خطا در محاسبه شماره قبض بعدی. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("GetAccountBalance")]
    public async Task<IActionResult> GetAccountBalance([FromQuery] int accountId)
    {
        try
        {
            // Ids of zero or below are rejected with 400 before any user or service lookup; any
            // positive id is passed on, so an account that does not exist is left to the service.
            if (accountId <= 0)
            {
                return BadRequest(new { code = 400, message = "شناسه حساب نامعتبر است" });
            }

            var currentUserId = _currentUserService.GetCurrentUserId();
            // The balance query takes both the account id and the caller's id, and the value is
            // returned as is under data.balance.
            var result = await _receiptTransferService.GetAccountBalanceAsync(accountId, currentUserId);
            return Ok(new { code = 200, message = "Success", data = new { balance = result } });
        }
        catch (Exception ex)
        {
            // The account id is logged as a structured property, so a failing lookup can be traced
            // to its account.
            _logger.LogError(ex, "خطا در Action GetAccountBalance. AccountId: {AccountId}", accountId);
            return StatusCode(500, new { code = 500, message = "خطا در دریافت مانده حساب. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpPost]
    [Route("Submit")]
    public async Task<IActionResult> Submit([FromBody] SubmitReceiptTransferRequest? request)
    {
        try
        {
            // The parameter is nullable, so an empty body binds to null and is answered with 400
            // instead of reaching the service.
            if (request == null)
            {
                return BadRequest(new { code = 400, message = "بدنه درخواست خالی است" });
            }

            var currentUserId = _currentUserService.GetCurrentUserId();
            var result = await _receiptTransferService.SubmitAsync(request, currentUserId);
            // Failures the service reports come back inside its result and are mapped to an HTTP
            // response by ToActionResult; only thrown exceptions reach the catch block below.
            return this.ToActionResult(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطای غیرمنتظره در Action Submit");
            return StatusCode(500, new { code = 500, message = "خطای غیرمنتظره در ثبت دریافت حواله رخ داد. لطفا مجددا تلاش کنید." });
        }
    }

    /// <summary>
    /// The :int constraint keeps non-numeric ids from matching this action, but zero and negative
    /// values still arrive and are checked below.
    /// </summary>
    [HttpDelete]
    [Route("{id:int}")]
    public async Task<IActionResult> Delete(int id)
    {
        try
        {
            if (id <= 0)
            {
                return BadRequest(new { code = 400, message = "شناسه نامعتبر است" });
            }

            // The caller's id goes to the service along with the record id, and the service's
            // result alone decides the response.
            var result = await _receiptTransferService.DeleteAsync(id, _currentUserService.GetCurrentUserId());
            return this.ToActionResult(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action Delete. Id: {Id}", id);
            return StatusCode(500, new { code = 500, message = "خطا در حذف دریافت حواله. لطفا مجددا تلاش کنید." });
        }
    }
}
