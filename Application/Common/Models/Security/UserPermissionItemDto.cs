namespace Application.Common.Models.Security;

/// <summary>دسترسی افزودن، ویرایش و حذف گروه کاربری برای یک فرم (LatinName).</summary>
public class UserPermissionItemDto
{
    public string LatinName { get; set; } = "";
    public bool AddState { get; set; }
    public bool EditState { get; set; }
    public bool DeleteState { get; set; }
}
