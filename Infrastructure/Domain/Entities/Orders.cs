/*
 * Entity classes for sales factors and their lines, discounts and fast-food order numbers,
 * warehouse receipts and their lines, users, stored files, product groups and group permissions.
 * InvoiceService writes Factor, FactorDetail, ExtraFactorEntity and FactorFast together, and
 * WaybillService writes StoreReceipt with its Details list. FileStorageService stores FileImage
 * and FileDocument rows, and SecurityService reads UserGroupPermission. Several classes hold only
 * a key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Domain.Entities;

/// <summary>فاکتور فروش (Type 2) و پیش‌فاکتور (Type 5).</summary>
[Table("Factor")]
public class Factor
{
    public int Id { get; set; }
    /// <summary>
    /// InvoiceService uses 2 for an invoice and 5 for a proforma.
    /// </summary>
    public int Type { get; set; }
    /// <summary>
    /// This is text, though InvoiceService fills it from a numeric counter.
    /// </summary>
    public string? Number { get; set; }
    public int? Row { get; set; }
    /// <summary>
    /// InvoiceService writes the same date to FDate and Date. Reads return FDate, while the
    /// fast-food order number is counted by Date.
    /// </summary>
    public string? FDate { get; set; }
    public string? Date { get; set; }
    /// <summary>
    /// FillAsync sets CustomerName to the walk-in name only when there is no account, and sets
    /// HesabName only when there is one.
    /// </summary>
    public string? CustomerName { get; set; }
    public string? HesabName { get; set; }
    /// <summary>
    /// The sum of Value times Price over the lines, less the discount amounts.
    /// </summary>
    public decimal? TotalFactor { get; set; }
    /// <summary>
    /// 1 for a fast-food factor, 0 otherwise.
    /// </summary>
    public int? IsFastFood { get; set; }
    /// <summary>
    /// Also written to FactorFast; stays null for other factors.
    /// </summary>
    public int? SefareshNumber { get; set; }
    public int? HesabId { get; set; }
    public string? Desc { get; set; }
    public int? FinancialYearId { get; set; }
    public int? CreatedUser { get; set; }
    public string? CreatedTime { get; set; }
}

/// <summary>ردیف فاکتور: کالا، واحد و ضریب آن، مقدار (Value) و قیمت واحد.</summary>
[Table("FactorDetail")]
public class FactorDetail
{
    public int ID { get; set; }
    public int FactorID { get; set; }
    public int KalaID { get; set; }
    public int? UnitID { get; set; }
    /// <summary>
    /// Set only when the line's unit resolved to an id above zero.
    /// </summary>
    public decimal? Ratio { get; set; }
    public decimal Value { get; set; }
    public decimal Price { get; set; }
}

/// <summary>شماره سفارش روزانه فاکتور فست‌فود.</summary>
public class FactorFast
{
    /// <summary>
    /// Holds the factor's Id, and DeleteAsync removes this row along with the factor.
    /// </summary>
    public int FactorID { get; set; }
    public int SefareshNumber { get; set; }
    public Factor Factor { get; set; } = null!;
}

public class FactorMoreInfo
{
    public int ID { get; set; }
}

/// <summary>اضافات و کسورات فاکتور (تخفیف) از یک نوع TypeExtraFactor.</summary>
[Table("ExtraFactor")]
public class ExtraFactorEntity
{
    public int Id { get; set; }
    public int FactorID { get; set; }
    public int TypeExtraFactorId { get; set; }
    /// <summary>
    /// Copied from the HesabId of the chosen TypeExtraFactor.
    /// </summary>
    public int? HesabId { get; set; }
    public decimal Price { get; set; }
}

/// <summary>نوع اضافات و کسورات فاکتور؛ Type 2 تخفیف است.</summary>
[Table("TypeExtraFactor")]
public class TypeExtraFactorEntity
{
    public int Id { get; set; }
    public int Type { get; set; }
    public string? Name { get; set; }
    public int? HesabId { get; set; }
    public bool? IsFactor { get; set; }
    public bool? ExtraSign { get; set; }
    public decimal? DefaultDiscount { get; set; }
    public bool? IsChangeDiscount { get; set; }
}

/// <summary>رسید و حواله انبار؛ Type 2 حواله فروش است.</summary>
[Table("StoreReceipt")]
public class StoreReceipt
{
    public int ID { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// Text holding an integer; the next waybill number is the largest value parsed, plus one.
    /// </summary>
    public string? ReceiptNumber { get; set; }
    public string? RDate { get; set; }
    public int? HesabID { get; set; }
    public string? Desc { get; set; }
    public int? FinancialYearId { get; set; }
    public int? CreatedUser { get; set; }
    public string? CreatedTime { get; set; }
    /// <summary>
    /// Loaded through Include and replaced as a whole when a waybill is updated.
    /// </summary>
    public List<StoreReceiptDetail> Details { get; set; } = [];
}

/// <summary>ردیف رسید یا حواله انبار: کالا، واحد و مقدار (Value).</summary>
[Table("StoreReceiptDetail")]
public class StoreReceiptDetail
{
    public int ID { get; set; }
    public int StoreReceiptID { get; set; }
    public int KalaID { get; set; }
    public int? UnitID { get; set; }
    public decimal Value { get; set; }
}

public class StoreRecieptFactor
{
    public int ID { get; set; }
}

/// <summary>کاربر برنامه و گروه کاربری او.</summary>
public class AppUser
{
    public int ID { get; set; }
    public string? Name { get; set; }
    public int? UserGroupID { get; set; }
}

public class Users
{
    public int ID { get; set; }
}

/// <summary>فایل ذخیره‌شده: نام یکتای ذخیره و مشخصات فایل اصلی.</summary>
public abstract class StoredFile
{
    public int ID { get; set; }
    /// <summary>
    /// Generated as a 32-hex-digit Guid plus the extension without a leading dot; reads look files
    /// up by it.
    /// </summary>
    public string Name { get; set; } = "";
    public string? OriginalName { get; set; }
    /// <summary>
    /// Kept as passed, so it may still carry the dot that Name drops.
    /// </summary>
    public string? Extension { get; set; }
    public long? Size { get; set; }
    public string? Description { get; set; }
    public string? CreatedById { get; set; }
}

public class FileImage : StoredFile
{
}

public class FileDocument : StoredFile
{
}

public class NumberSequence
{
    public int ID { get; set; }
}

public class ProductGroup
{
    public int ID { get; set; }
}

/// <summary>گروه کالا.</summary>
public class GroupKala
{
    public int ID { get; set; }
    public string? Code { get; set; }
    public string? Name { get; set; }
}

public class Pose
{
    public int ID { get; set; }
}

public class Tablet
{
    public int Id { get; set; }
}

/// <summary>دسترسی گروه کاربری به یک فرم (LatinName).</summary>
[Table("UserGroupPermission")]
public class UserGroupPermission
{
    public int ID { get; set; }
    public int UserGroupID { get; set; }
    public string? LatinName { get; set; }
    /// <summary>
    /// SecurityService reads null as false.
    /// </summary>
    public bool? AddState { get; set; }
    public bool? EditState { get; set; }
    public bool? DeleteState { get; set; }
}
