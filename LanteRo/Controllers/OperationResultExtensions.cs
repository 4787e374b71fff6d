using Application.Common.Models;
using Microsoft.AspNetCore.Mvc;

namespace LanteRo.Controllers;

public static class OperationResultExtensions
{
    /// <summary>
    /// تبدیل OperationResult به IActionResult: the status is result.Code; data.result only on success.
    /// </summary>
    public static IActionResult ToActionResult<T>(this ControllerBase controller, OperationResult<T> result)
    {
        if (result.IsSuccess)
        {
            return controller.StatusCode(result.Code, new { code = result.Code, message = result.Message, data = new { result = result.Data } });
        }

        return controller.StatusCode(result.Code, new { code = result.Code, message = result.Message });
    }
}
