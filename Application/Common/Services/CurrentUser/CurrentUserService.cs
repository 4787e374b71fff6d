using Microsoft.AspNetCore.Http;

namespace Application.Common.Services.CurrentUser;

/// <summary>
/// The desktop program opens a page with ?CurrentUser=id and the pages send it back as the
/// CurrentUser header; the header wins over the query value. 0 when neither holds a number.
/// </summary>
public class CurrentUserService(IHttpContextAccessor httpContextAccessor) : ICurrentUserService
{
    public int GetCurrentUserId()
    {
        var request = httpContextAccessor.HttpContext?.Request;
        if (request == null) return 0;
        string? value = request.Headers["CurrentUser"];
        if (string.IsNullOrWhiteSpace(value)) value = request.Query["CurrentUser"];
        return int.TryParse(value, out var id) ? id : 0;
    }
}
