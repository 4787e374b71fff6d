/*
 * Entity classes for accounting tables and views: documents and their rows, links from documents
 * to Havaleh and to factor or Ghabz records, Ghabz receipts with typed detail rows and cheque
 * states, user-group account access, financial years, and account views. Classes with a Table
 * attribute map to that exact table name. LedgerService joins AccDocumentDetail to AccDocument by
 * AccDocumentID and reads each row's direction from SignBestan.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Domain.Entities;

/// <summary>سند حسابداری.</summary>
[Table("AccDocument")]
public class AccDocument
{
    public int ID { get; set; }
    public string? State { get; set; }
    public string? Description { get; set; }
    public int? DocumentType { get; set; }
    public int? Version { get; set; }
    public string? CreatedTime { get; set; }
    public int? CreatedUser { get; set; }
    /// <summary>
    /// LedgerService filters on this when a year is chosen.
    /// </summary>
    public int? FinancialYearId { get; set; }
    public int RNumber { get; set; }
    public int RNumberFinal { get; set; }
    /// <summary>
    /// This is a text date that the ledger compares and sorts as a string, so values must keep a
    /// fixed-width form for ranges to work.
    /// </summary>
    public string? RDate { get; set; }
    public string? RTime { get; set; }
    public int? SubSystemID { get; set; }
    public int? PricesID { get; set; }
}

/// <summary>ردیف سند حسابداری؛ SignBestan یعنی بستانکار.</summary>
[Table("AccDocumentDetail")]
public class AccDocumentDetail
{
    public int ID { get; set; }
    public int AccDocumentID { get; set; }
    /// <summary>
    /// The account a row posts to; the ledger selects rows by it.
    /// </summary>
    public int HesabID { get; set; }
    public string? Description { get; set; }
    /// <summary>
    /// The ledger gives this no sign of its own: SignBestan decides whether it counts as credit or
    /// as debit.
    /// </summary>
    public decimal Price { get; set; }
    public int? SubSystemId { get; set; }
    public bool SignBestan { get; set; }
}

/// <summary>ارتباط ردیف سند حسابداری با حواله.</summary>
[Table("AccDocumentHavaleh")]
public class AccDocumentHavaleh
{
    public int HavalaId { get; set; }
    public int AccDocumentId { get; set; }
}

/// <summary>ارتباط ردیف سند حسابداری با فاکتور یا قبض.</summary>
[Table("AccDocumentFactorGhabz")]
public class AccDocumentFactorGhabz
{
    public int ID { get; set; }
    public int AccDocumentID { get; set; }
    public int? GhabzID { get; set; }
}

/// <summary>حواله (دریافتی/پرداختی).</summary>
[Table("Havaleh")]
public class Havaleh
{
    public int ID { get; set; }
    public int ShomareGhabz { get; set; }
    public string? ShomareHaavaleh { get; set; }
    public int HavalehType { get; set; }
    public int HesabId { get; set; }
    public int BankId { get; set; }
    public decimal Price { get; set; }
    public string? Date { get; set; }
    public int? FinancialYearId { get; set; }
    public int? CreatedUser { get; set; }
    public string? CreatedTime { get; set; }
    public string? Desc { get; set; }
    public int? PricesID { get; set; }
    public string? RTime { get; set; }
    public int? SubsystemID { get; set; }
}

/// <summary>قبض دریافت.</summary>
public class Ghabz
{
    public int ID { get; set; }
    public int Number { get; set; }
    public int HesabId { get; set; }
    public string? Date { get; set; }
    public string? Time { get; set; }
    public string? Desc { get; set; }
    public decimal Price { get; set; }
    public int? FinancialYearId { get; set; }
    public int? CreatedUser { get; set; }
    public string? CreatedTime { get; set; }
}

/// <summary>ردیف قبض: نقد (1)، چک (2)، واریز به بانک (3) یا تخفیف (4) با طرف حساب آن.</summary>
public class GhabzDetail
{
    public int ID { get; set; }
    public int GhabzID { get; set; }
    public int Type { get; set; }
    public int HesabID { get; set; }
    public decimal Price { get; set; }
    public int? BankId { get; set; }
    public string? BankName { get; set; }
    public string? ChequeNumber { get; set; }
    public string? DueDate { get; set; }
}

/// <summary>وضعیت چک دریافتی قبض.</summary>
public class ChequeStateGhabz
{
    public int ID { get; set; }
    public int GhabzDetailID { get; set; }
    public int State { get; set; }
    public string? Date { get; set; }
}

/// <summary>حساب‌هایی که گروه کاربری مجاز به استفاده از آن‌هاست.</summary>
[Table("AccountUser")]
public class AccountUser
{
    public int ID { get; set; }
    public int UserGroupID { get; set; }
    public int HesabID { get; set; }
}

/// <summary>سال مالی؛ State تهی به معنی باز است.</summary>
public class FinancialYear
{
    public int ID { get; set; }
    public string? StartDate { get; set; }
    public string? EndDate { get; set; }
    /// <summary>
    /// LedgerService reads null as 1 when listing years.
    /// </summary>
    public int? State { get; set; }
}

public class FinancialYearEntity
{
    public int ID { get; set; }
}

/// <summary>حساب‌های بانکی شخص و حساب نقدینگی (معین) هر یک.</summary>
public class HesabBankShakhsiView
{
    public int ID { get; set; }
    public int? ControlNaghdinegiId { get; set; }
    public string? HesabName { get; set; }
    public string? BankName { get; set; }
    public int? TypeGId { get; set; }
}

/// <summary>حساب (طرف حساب)، با کلید ID.</summary>
public class HesabView
{
    /// <summary>
    /// InvoiceService looks up this key to copy FullName into Factor.HesabName, and LedgerService
    /// looks it up for Code and FullName.
    /// </summary>
    public int ID { get; set; }
    public string? Code { get; set; }
    public string? FullName { get; set; }
    public int? PClasId { get; set; }
}
