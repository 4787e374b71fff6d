namespace Application.Common.Models;

public class SubmitInvoiceRequest
{
}

public class UpdateInvoiceRequest
{
}

public class InvoiceSubmitResultDto
{
}

public class InvoiceDetailsDto
{
}

public class InvoiceUpdateResultDto
{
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
    public string ReceiptNumber { get; set; } = "";
}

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
