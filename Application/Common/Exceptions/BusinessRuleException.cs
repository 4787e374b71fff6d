namespace Application.Common.Exceptions;

/// <summary>
/// A broken business rule; StatusCode is the HTTP status to report it with.
/// </summary>
public class BusinessRuleException(string message, int statusCode) : Exception(message)
{
    public int StatusCode { get; } = statusCode;
}
