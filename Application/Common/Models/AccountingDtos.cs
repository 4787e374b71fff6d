/*
 * Request and result shapes for the receipt forms and for the account, bank and ledger lookups. In
 * the receipt voucher flow, dates, times and receipt numbers arrive as strings, while the result
 * returns the receipt number actually stored as an int. Amounts are decimals throughout.
 */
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
    public int Id { get; set; }
    /// <summary>
    /// Code and Name start as empty strings, and GetAccountsAsync maps a null Code or FullName to
    /// an empty string as well.
    /// </summary>
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}

public class AccountItemDto
{
    public int Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}

public class BankAccountListItemDto
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    /// <summary>
    /// GetBankAccountsAsync fills this with a fixed placeholder text when the bank row has no bank
    /// name.
    /// </summary>
    public string BankName { get; set; } = "";
}

public class BankNameListItemDto
{
    /// <summary>
    /// GetBankNamesAsync returns each non-empty name once, sorted.
    /// </summary>
    public string Name { get; set; } = "";
}

/// <summary>
/// Each flag is true when the user's matching default setting resolves to an id. SubmitAsync
/// requires that default before it accepts a cash, cheque or discount amount.
/// </summary>
public class DefaultAccountsStatusDto
{
    public bool HasSandogh { get; set; }
    public bool HasDaftarCheck { get; set; }
    public bool HasTakhfif { get; set; }
}

/// <summary>ورودی فرم قبض دریافت: نقد، چک‌ها، واریز به حساب بانکی و تخفیف.</summary>
public class SubmitReceiptVoucherRequest
{
    /// <summary>
    /// SubmitAsync requires a positive PayerAccountId and a non-blank ReceiptDate. A blank or
    /// non-positive ReceiptNumber is replaced by the next free number.
    /// </summary>
    public int PayerAccountId { get; set; }
    public string? ReceiptNumber { get; set; }
    public string? ReceiptDate { get; set; }
    public string? ReceiptTime { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// Cash, deposit and discount may be zero but not negative, and their sum with the cheque
    /// amounts must be above zero.
    /// </summary>
    public decimal CashAmount { get; set; }
    public List<ReceiptVoucherChequeDto> Cheques { get; set; } = [];
    public decimal DepositAmount { get; set; }
    /// <summary>
    /// Required, and above zero, whenever DepositAmount is above zero.
    /// </summary>
    public int? DepositBankAccountId { get; set; }
    public decimal DiscountAmount { get; set; }
}

/// <summary>
/// Each cheque needs a non-blank number, a non-blank due date and an amount above zero. BankName
/// may be left empty.
/// </summary>
public class ReceiptVoucherChequeDto
{
    public string? BankName { get; set; }
    public string? ChequeNumber { get; set; }
    public string? DueDate { get; set; }
    public decimal Amount { get; set; }
}

public class ReceiptVoucherSubmitResultDto
{
    public int Id { get; set; }
    /// <summary>
    /// The number actually stored, either parsed from the request or generated.
    /// </summary>
    public int ReceiptNumber { get; set; }
    /// <summary>
    /// The sum of cash, cheque, deposit and discount amounts, which is also the amount the payer is
    /// credited with.
    /// </summary>
    public decimal TotalAmount { get; set; }
}

/// <summary>ریز حساب: ردیف‌ها به ترتیب تاریخ و سند با مانده جاری، جمع‌ها و مانده نهایی.</summary>
public class LedgerDetailResultDto
{
    public List<LedgerDetailRowDto> Rows { get; set; } = [];
    public decimal TotalDebit { get; set; }
    public decimal TotalCredit { get; set; }
    public decimal Balance { get; set; }
}

public class LedgerDetailRowDto
{
    public int DocumentId { get; set; }
    public int DocumentNumber { get; set; }
    public string Date { get; set; } = "";
    public string Description { get; set; } = "";
    public decimal Debit { get; set; }
    public decimal Credit { get; set; }
    public decimal Balance { get; set; }
}
