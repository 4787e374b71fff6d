namespace Domain.Constants;

public static class AppConstants
{
    /// <summary>نام مشتری گذری (بدون حساب).</summary>
    public const string WalkInCustomerName = "مشتری گذری";
}
