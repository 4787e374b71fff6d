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

public class SubmitWaybillRequest
{
}

public class UpdateWaybillRequest
{
}

public class WaybillSubmitResultDto
{
}

public class WaybillDetailsDto
{
}

public class WaybillUpdateResultDto
{
}
