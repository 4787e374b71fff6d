using System.ComponentModel.DataAnnotations.Schema;

namespace Domain.Entities.Views;

/// <summary>حساب‌ها، فقط‌خواندنی (بدون کلید).</summary>
public class HesabView
{
    public int ID { get; set; }
    public string? FullName { get; set; }
}

/// <summary>کالا با گروه، واحد اصلی، موجودی و بارکد.</summary>
public class KalaView
{
    public int ID { get; set; }
    public string? Code { get; set; }
    public string? Name { get; set; }
    public string? UnitName { get; set; }
    public decimal? Supply { get; set; }
    public string? BarCode { get; set; }
    public int? KalaGroupID { get; set; }

    /// <summary>
    /// Not mapped: a keyless view cannot be the principal of a navigation.
    /// </summary>
    [NotMapped]
    public List<KalaPriceShowView> PriceRecords { get; set; } = [];
}

/// <summary>کالا با موجودی و قیمت فروش هر نوع قیمت.</summary>
public class KalaPriceShowView
{
    public int ID { get; set; }
    public int? PriceID { get; set; }
    public string? Code { get; set; }
    public string? Name { get; set; }
    public string? TechnicalCode { get; set; }
    public decimal? Supply { get; set; }
    public decimal? PriceForush { get; set; }
}

/// <summary>واحدهای هر کالا؛ IsDefultUnit = 1 واحد پیش‌فرض است.</summary>
public class KalaUnitView
{
    public int Id { get; set; }
    public int KalaID { get; set; }
    public int UnitID { get; set; }
    public string? Name { get; set; }
    public decimal? RatioMaster { get; set; }
    public int? IsDefultUnit { get; set; }
}

/// <summary>مقادیر لیستی تنظیمات؛ UserID تهی یعنی تنظیم عمومی.</summary>
public class SettingListView
{
    public string? KSetProperties { get; set; }
    public int? UserID { get; set; }
    public long ListId { get; set; }
}

/// <summary>مقدار تنظیمات؛ UserID تهی یعنی تنظیم عمومی.</summary>
public class SettingView
{
    public string? KSetProperties { get; set; }
    public int? UserID { get; set; }
    public string PropertyValue { get; set; } = "";
}

public class WaybillHeaderRow
{
    public int ID { get; set; }
}

public class FactorView
{
    public int Id { get; set; }
}

/// <summary>سرصفحه رسید و حواله انبار با نام طرف حساب.</summary>
public class StoreReceiptView
{
    public int ID { get; set; }
    public int Type { get; set; }
    public int? CreatedUser { get; set; }
    public string? ReceiptNumber { get; set; }
    public string? RDate { get; set; }
    public string? TPeopleTitle { get; set; }
    public string? HesabFullName { get; set; }
}
