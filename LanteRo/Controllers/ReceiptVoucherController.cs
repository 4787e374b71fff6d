/*
 * Exposes HTTP endpoints under api/ReceiptVoucher for submitting and deleting receipt vouchers. It
 * also serves the lookup data a voucher form loads: accounts, bank accounts, bank names, the next
 * receipt number, and which default counter-accounts are configured. Every action delegates to the
 * voucher service, passing the current user's id where the call takes one. Reads return 200
 * directly in a code/message/data envelope, while writes return whatever the service result maps
 * to through ToActionResult. Exceptions are logged with the action name and answered with a 500
 * and a fixed message.
 */
using Application.Common.Models;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.ReceiptVoucherManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

[ApiController]
[Route("api/[controller]")]
public class ReceiptVoucherController : ControllerBase
{
    /// <summary>
    /// The only backend for every action in this controller.
    /// </summary>
    private readonly IReceiptVoucherService _receiptVoucherService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<ReceiptVoucherController> _logger;

    public ReceiptVoucherController(
        IReceiptVoucherService receiptVoucherService,
        ICurrentUserService currentUserService,
        ILogger<ReceiptVoucherController> logger)
    {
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
            // Accounts are listed per user, so the id must be resolved before the query.
            var currentUserId = _currentUserService.GetCurrentUserId();
            var result = await _receiptVoucherService.GetAccountsAsync(currentUserId);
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
            // Bank accounts are not user-scoped; the same list is returned to everyone.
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
    [Route("GetBankNames")]
    public async Task<IActionResult> GetBankNames()
    {
        try
        {
            // Bank names follow the same unscoped pattern and envelope as bank accounts.
            var result = await _receiptVoucherService.GetBankNamesAsync();
            return Ok(new { code = 200, message = "Success", data = new { result = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetBankNames");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت لیست بانک‌ها. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("GetNextReceiptNumber")]
    public async Task<IActionResult> GetNextReceiptNumber()
    {
        try
        {
            // Numbering comes from the voucher service; the identically named route on the
            // transfer controller asks the transfer service instead.
            var result = await _receiptVoucherService.GetNextReceiptNumberAsync();
            return Ok(new { code = 200, message = "Success", data = new { nextReceiptNumber = result } });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action GetNextReceiptNumber");
            // The fixed message is returned while the exception itself goes only to the log.
            return StatusCode(500, new { code = 500, message = "خطا در محاسبه شماره قبض بعدی. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpGet]
    [Route("GetDefaultAccountsStatus")]
    public async Task<IActionResult> GetDefaultAccountsStatus()
    {
        try
        {
            // Default-account configuration is checked for the current user, so the flags may
            // differ between callers.
            var currentUserId = _currentUserService.GetCurrentUserId();
            var status = await _receiptVoucherService.GetDefaultAccountsStatusAsync(currentUserId);

            // The three flags come back together with a fixed message for each under messages. The
            // messages are sent whether a flag is true or false, so the response shape never
            // changes.
            return Ok(new { code = 200, message = "Success", data = new {
                hasSandogh = status.HasSandogh,
                hasDaftarCheck = status.HasDaftarCheck,
                hasTakhfif = status.HasTakhfif,
                messages = new {
                    sandogh = "طرف‌حساب صندوق پیش‌فرض تعریف نشده است؛ تا مشخص شدن آن در تنظیمات سیستم، امکان ثبت مبلغ نقد وجود ندارد.",
                    daftarCheck = "طرف‌حساب دفترچک پیش‌فرض تعریف نشده است؛ تا مشخص شدن آن در تنظیمات سیستم، امکان ثبت چک وجود ندارد.",
                    takhfif = "طرف‌حساب تخفیف پیش‌فرض تعریف نشده است؛ تا مشخص شدن آن در تنظیمات سیستم، امکان ثبت مبلغ تخفیف وجود ندارد." } } });
        }
        catch (Exception ex)
        {
            // Logged with the action name so it can be told apart from the other 500 responses,
            // which all look alike to the client.
            _logger.LogError(ex, "خطا در Action GetDefaultAccountsStatus");
            return StatusCode(500, new { code = 500, message = "خطا در دریافت وضعیت طرف‌حساب‌های پیش‌فرض. لطفا مجددا تلاش کنید." });
        }
    }

    [HttpPost]
    [Route("Submit")]
    public async Task<IActionResult> Submit([FromBody] SubmitReceiptVoucherRequest? request)
    {
        try
        {
            // The nullable parameter lets an empty body bind to null, which is answered with 400
            // before the user id is even read.
            if (request == null)
            {
                return BadRequest(new { code = 400, message = "بدنه درخواست خالی است" });
            }

            var currentUserId = _currentUserService.GetCurrentUserId();
            // The submitting user's id is supplied by the server, never by the request body.
            var result = await _receiptVoucherService.SubmitAsync(request, currentUserId);
            // Business or validation failures from the service are turned into HTTP responses by
            // ToActionResult rather than by exceptions.
            return this.ToActionResult(result);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطای غیرمنتظره در Action Submit");
            return StatusCode(500, new { code = 500, message = "خطای غیرمنتظره در ثبت قبض دریافت رخ داد. لطفا مجددا تلاش کنید." });
        }
    }

    /// <summary>
    /// The :int route constraint filters out non-numeric ids, and the explicit check below covers
    /// zero and negative values.
    /// </summary>
    [HttpDelete]
    [Route("{id:int}")]
    public async Task<IActionResult> Delete(int id)
    {
        try
        {
            // Any id of zero or below returns 400 without touching the service.
            if (id <= 0)
            {
                return BadRequest(new { code = 400, message = "شناسه نامعتبر است" });
            }

            // The record id and the caller's id are both handed to the service, whose result alone
            // sets the response.
            var result = await _receiptVoucherService.DeleteAsync(id, _currentUserService.GetCurrentUserId());
            return this.ToActionResult(result);
        }
        catch (Exception ex)
        {
            // The requested id is logged as a structured property so the failing delete can be
            // traced.
            _logger.LogError(ex, "خطا در Action Delete. Id: {Id}", id);
            return StatusCode(500, new { code = 500, message = "خطا در حذف قبض دریافت. لطفا مجددا تلاش کنید." });
        }
    }
}
