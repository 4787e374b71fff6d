/*
 * Routes the invoice page's calls to four services: catalog reads to IInvoicePageService,
 * single-product and barcode lookups to IProductProfileService, numbering and pick-lists to
 * IInvoiceLookupService, and document create, read, update and delete to IInvoiceService. Every
 * action goes through Run, which catches and logs. Plain reads also go through Read, which builds
 * the 200 envelope. Product lookups map null to 404, and document actions let the service's
 * OperationResult choose the status through ToActionResult.
 */
using Application.Common.Helpers;
using Application.Common.Models;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.InvoiceManager;
using Application.Common.Services.InvoicePageManager;
using Application.Common.Services.ProductProfileManager;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace LanteRo.Controllers;

/// <summary>
/// The invoice page's lookups and its invoices and proformas (docType proforma or invoice). Every
/// response uses the envelope { code, message, data }; a failure is logged and answered with a fixed
/// Persian message.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class InvoicePageController : ControllerBase
{
    private readonly IInvoicePageService _invoicePageService;
    private readonly IInvoiceLookupService _invoiceLookupService;
    private readonly IProductProfileService _productProfileService;
    private readonly IInvoiceService _invoiceService;
    private readonly ICurrentUserService _currentUserService;
    private readonly ILogger<InvoicePageController> _logger;

    public InvoicePageController(
        IInvoicePageService invoicePageService,
        IInvoiceLookupService invoiceLookupService,
        IProductProfileService productProfileService,
        IInvoiceService invoiceService,
        ICurrentUserService currentUserService,
        ILogger<InvoicePageController> logger)
    {
        _invoicePageService = invoicePageService;
        _invoiceLookupService = invoiceLookupService;
        _productProfileService = productProfileService;
        _invoiceService = invoiceService;
        _currentUserService = currentUserService;
        _logger = logger;
    }

    /// <summary>
    /// Runs one action's work inside a single try, so any exception, whether thrown synchronously
    /// or while awaited, is logged with the action name as a structured property and answered with
    /// a 500 and failMessage. A response the work builds itself, such as a 404 or the service's own
    /// status, passes through unchanged.
    /// </summary>
    private async Task<IActionResult> Run(string action, string failMessage, Func<Task<IActionResult>> work)
    {
        try
        {
            return await work();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "خطا در Action {Action}", action);
            return StatusCode(500, new { code = 500, message = failMessage });
        }
    }

    /// <summary>
    /// Wraps a plain read so that whatever it returns, null or empty included, goes out as a 200
    /// inside data.result; reads routed here have no not-found case.
    /// </summary>
    private Task<IActionResult> Read<T>(string action, string failMessage, Func<Task<T>> read)
        => Run(action, failMessage, async () => Ok(new { code = 200, message = "Success", data = new { result = await read() } }));

    /// <summary>
    /// Evaluated anew on each access and used only inside the lambdas handed to Run, so a failure
    /// to resolve the user falls into Run's catch.
    /// </summary>
    private int CurrentUserId => _currentUserService.GetCurrentUserId();

    [HttpGet]
    [Route("GetCategories")]
    public Task<IActionResult> GetCategories()
        => Read(nameof(GetCategories), "خطا در دریافت دسته‌بندی کالاها.", () => _invoicePageService.GetCategoriesAsync());

    [HttpGet]
    [Route("GetProducts")]
    public Task<IActionResult> GetProducts([FromQuery] int? groupKalaId)
        => Read(nameof(GetProducts), "خطا در دریافت کالاهای دسته‌بندی.", () => _invoicePageService.GetProductsAsync(groupKalaId, CurrentUserId));

    /// <summary>
    /// Route matching ranks the literal segment GetProduct above the {docType} parameter of Get, so
    /// GET GetProduct/5 reaches this action and not Get with docType "GetProduct".
    /// </summary>
    [HttpGet]
    [Route("GetProduct/{id:int}")]
    public Task<IActionResult> GetProduct(int id)
        => Run(nameof(GetProduct), "خطا در دریافت کالا.", async () => ProductResult(await _productProfileService.GetProductAsync(id)));

    /// <summary>
    /// A missing barcode query value is searched as an empty string, not as null.
    /// </summary>
    [HttpGet]
    [Route("GetProductByBarcode")]
    public Task<IActionResult> GetProductByBarcode([FromQuery] string? barcode)
        => Run(nameof(GetProductByBarcode), "خطا در جستجوی بارکد.", async () => ProductResult(await _productProfileService.GetProductByBarcodeAsync(barcode ?? "")));

    /// <summary>
    /// Shared by the id and barcode lookups: when no product is found, the answer is a 404 with its
    /// own message; otherwise it is the usual 200 envelope.
    /// </summary>
    private IActionResult ProductResult(ProductProfileDto? product)
        => product == null
            ? NotFound(new { code = 404, message = "کالا یافت نشد" })
            : Ok(new { code = 200, message = "Success", data = new { result = product } });

    [HttpGet]
    [Route("GetNextInvoiceNumber")]
    public Task<IActionResult> GetNextInvoiceNumber()
        => Read(nameof(GetNextInvoiceNumber), "خطا در محاسبه شماره فاکتور بعدی.", () => _invoiceLookupService.GetNextInvoiceNumberAsync());

    [HttpGet]
    [Route("GetNextRowNumber")]
    public Task<IActionResult> GetNextRowNumber()
        => Read(nameof(GetNextRowNumber), "خطا در محاسبه ردیف بعدی.", () => _invoiceLookupService.GetNextRowNumberAsync());

    /// <summary>
    /// The order number is asked for relative to today, taken from the server's local clock and
    /// turned into a Jalali date string by PersianDateHelper.
    /// </summary>
    [HttpGet]
    [Route("GetNextSefareshNumber")]
    public Task<IActionResult> GetNextSefareshNumber()
        => Read(nameof(GetNextSefareshNumber), "خطا در محاسبه شماره سفارش بعدی.",
            () => _invoiceLookupService.GetNextSefareshNumberAsync(PersianDateHelper.ToJalaliDateString(DateTime.Now)));

    /// <summary>
    /// Customers are asked for per current user, while GetAllProducts below takes no user.
    /// </summary>
    [HttpGet]
    [Route("GetCustomers")]
    public Task<IActionResult> GetCustomers()
        => Read(nameof(GetCustomers), "خطا در دریافت لیست مشتریان.", () => _invoiceLookupService.GetCustomersAsync(CurrentUserId));

    [HttpGet]
    [Route("GetAllProducts")]
    public Task<IActionResult> GetAllProducts()
        => Read(nameof(GetAllProducts), "خطا در دریافت لیست کالاها.", () => _invoiceLookupService.GetProductsAsync());

    [HttpGet]
    [Route("GetDiscountTypes")]
    public Task<IActionResult> GetDiscountTypes()
        => Read(nameof(GetDiscountTypes), "خطا در دریافت انواع تخفیف.", () => _invoiceLookupService.GetDiscountTypesAsync());

    /// <summary>
    /// docType comes from the path as free text and is handed to the service as it is; the status
    /// code and message come from the returned OperationResult through ToActionResult.
    /// </summary>
    [HttpPost]
    [Route("Submit/{docType}")]
    public Task<IActionResult> Submit(string docType, [FromBody] SubmitInvoiceRequest request)
        => Run(nameof(Submit), "خطای غیرمنتظره در ثبت سند رخ داد. لطفا مجددا تلاش کنید.",
            async () => this.ToActionResult(await _invoiceService.SubmitAsync(request, CurrentUserId, docType)));

    /// <summary>
    /// Get and Delete share this template and are told apart only by HTTP method; the int
    /// constraint makes a non-numeric id match no action instead of binding.
    /// </summary>
    [HttpGet]
    [Route("{docType}/{id:int}")]
    public Task<IActionResult> Get(string docType, int id)
        => Run(nameof(Get), "خطا در دریافت سند. لطفا مجددا تلاش کنید.",
            async () => this.ToActionResult(await _invoiceService.GetByIdAsync(id, CurrentUserId, docType)));

    /// <summary>
    /// Unlike Submit, Get and Delete, the route carries no docType; only the body and the user id
    /// reach the service.
    /// </summary>
    [HttpPut]
    [Route("Update")]
    public Task<IActionResult> Update([FromBody] UpdateInvoiceRequest request)
        => Run(nameof(Update), "خطای غیرمنتظره در ویرایش سند رخ داد. لطفا مجددا تلاش کنید.",
            async () => this.ToActionResult(await _invoiceService.UpdateAsync(request, CurrentUserId)));

    [HttpDelete]
    [Route("{docType}/{id:int}")]
    public Task<IActionResult> Delete(string docType, int id)
        => Run(nameof(Delete), "خطا در حذف سند. لطفا مجددا تلاش کنید.",
            async () => this.ToActionResult(await _invoiceService.DeleteAsync(id, CurrentUserId, docType)));
}
