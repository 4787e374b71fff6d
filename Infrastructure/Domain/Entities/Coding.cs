/*
 * Plain category and item classes; a Coding's CodingCategoryId points at a CodingCategory, with
 * deletion restricted in the EF configuration.
 */
namespace Domain.Entities;

/// <summary>دسته‌بندی کدینگ.</summary>
public class CodingCategory
{
    public int ID { get; set; }
    public string? Name { get; set; }
}

/// <summary>آیتم کدینگ در یک دسته‌بندی.</summary>
public class Coding
{
    public int ID { get; set; }
    public int CodingCategoryId { get; set; }
    public string? Code { get; set; }
    public string? Name { get; set; }
}
