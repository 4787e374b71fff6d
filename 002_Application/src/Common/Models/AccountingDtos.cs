namespace Application.Common.Models;

/// <summary>ورودی فرم دریافت حواله.</summary>
public class SubmitReceiptTransferRequest
{
    public string? ReceiptNumber { get; set; }
    public int PayerAccountId { get; set; }
    public int BankAccountId { get; set; }
    public string? TransferNumber { get; set; }
    public string? ReceiptDate { get; set; }
    public string? ReceiptTime { get; set; }
    public decimal Amount { get; set; }
    public string? Description { get; set; }
}

public class AccountListItemDto
{
}

public class AccountItemDto
{
}

public class BankAccountListItemDto
{
}

public class BankNameListItemDto
{
}

public class DefaultAccountsStatusDto
{
    public bool HasSandogh { get; set; }
    public bool HasDaftarCheck { get; set; }
    public bool HasTakhfif { get; set; }
}

public class SubmitReceiptVoucherRequest
{
}

public class ReceiptVoucherSubmitResultDto
{
}

public class LedgerDetailResultDto
{
}
