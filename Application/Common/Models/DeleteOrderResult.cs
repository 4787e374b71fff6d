/*
 * Outcome of an order deletion, built only through the four factories because the setters are
 * private init. Invalid maps to the InvalidDocType status.
 */
using Application.Common.Extensions;

namespace Application.Common.Models;

public class DeleteOrderResult
{
    public DeleteOrderStatus Status { get; private init; }
    public string Message { get; private init; } = "";

    public static DeleteOrderResult Success(string message) => new() { Status = DeleteOrderStatus.Success, Message = message };
    public static DeleteOrderResult NotFound(string message) => new() { Status = DeleteOrderStatus.NotFound, Message = message };
    /// <summary>
    /// The factory name differs from the status it sets, so callers checking Status must test for
    /// InvalidDocType.
    /// </summary>
    public static DeleteOrderResult Invalid(string message) => new() { Status = DeleteOrderStatus.InvalidDocType, Message = message };
    public static DeleteOrderResult Error(string message) => new() { Status = DeleteOrderStatus.Error, Message = message };
}
