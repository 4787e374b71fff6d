/*
 * Request and result shapes for invoices (including pre-invoices) and waybills. Each update
 * request inherits its submit request and adds only the Id. InvoiceDetailsDto also inherits
 * SubmitInvoiceRequest, so a loaded invoice carries the same fields a submit sends.
 * WaybillDetailsDto repeats its fields instead of inheriting them.
 */
namespace Application.Common.Models;

/// <summary>ردیف فاکتور: کالا، واحد (تهی = واحد پیش‌فرض کالا)، مقدار و قیمت واحد.</summary>
public class InvoiceLineDto
{
    public int KalaId { get; set; }
    public int? UnitId { get; set; }
    public decimal Quantity { get; set; }
    public decimal Price { get; set; }
}

/// <summary>مبلغ تخفیف از یکی از انواع تخفیف فاکتور.</summary>
public class InvoiceDiscountDto
{
    public int TypeId { get; set; }
    public decimal Amount { get; set; }
}

/// <summary>ورودی فاکتور یا پیش‌فاکتور؛ بدون حساب مشتری، مشتری گذری ثبت می‌شود.</summary>
public class SubmitInvoiceRequest
{
    /// <summary>
    /// Nullable, unlike CustomerAccountId on waybills, which is a plain int.
    /// </summary>
    public int? CustomerAccountId { get; set; }
    public string? Date { get; set; }
    public string? Description { get; set; }
    public bool IsFastFood { get; set; }
    /// <summary>
    /// Both lists start empty, so a request with no lines or discounts has empty lists rather than
    /// null.
    /// </summary>
    public List<InvoiceLineDto> Lines { get; set; } = [];
    public List<InvoiceDiscountDto> Discounts { get; set; } = [];
}

public class UpdateInvoiceRequest : SubmitInvoiceRequest
{
    public int Id { get; set; }
}

public class InvoiceSubmitResultDto
{
    public int Id { get; set; }
    /// <summary>
    /// Number is a string here, while SefareshNumber is a nullable int and may be absent.
    /// </summary>
    public string Number { get; set; } = "";
    public int? SefareshNumber { get; set; }
    public decimal TotalFactor { get; set; }
}

/// <summary>
/// Changing a field on SubmitInvoiceRequest changes this details shape too.
/// </summary>
public class InvoiceDetailsDto : SubmitInvoiceRequest
{
    public int Id { get; set; }
    public string Number { get; set; } = "";
    public string CustomerName { get; set; } = "";
    public int? SefareshNumber { get; set; }
    public decimal TotalFactor { get; set; }
}

public class InvoiceUpdateResultDto
{
    public int Id { get; set; }
    public decimal TotalFactor { get; set; }
}

/// <summary>ردیف حواله: کالا، واحد (تهی = واحد پیش‌فرض کالا) و مقدار.</summary>
public class WaybillLineDto
{
    public int KalaId { get; set; }
    public int? UnitId { get; set; }
    public decimal Quantity { get; set; }
}

public class SubmitWaybillRequest
{
    public int CustomerAccountId { get; set; }
    public string? Date { get; set; }
    public string? Description { get; set; }
    public List<WaybillLineDto> Lines { get; set; } = [];
}

public class UpdateWaybillRequest : SubmitWaybillRequest
{
    public int Id { get; set; }
}

public class WaybillSubmitResultDto
{
    public int Id { get; set; }
    /// <summary>
    /// ReceiptNumber is a string here, unlike the int receipt number returned for receipt vouchers.
    /// </summary>
    public string ReceiptNumber { get; set; } = "";
}

/// <summary>
/// Lines reuse WaybillLineDto, so a unit may come back as null, as in a submit.
/// </summary>
public class WaybillDetailsDto
{
    public int Id { get; set; }
    public string ReceiptNumber { get; set; } = "";
    public string Date { get; set; } = "";
    public int CustomerAccountId { get; set; }
    public string Description { get; set; } = "";
    public List<WaybillLineDto> Lines { get; set; } = [];
}

public class WaybillUpdateResultDto
{
    public int Id { get; set; }
}
