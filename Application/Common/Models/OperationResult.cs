namespace Application.Common.Models;

/// <summary>
/// Outcome of a service operation. Code is the HTTP status the controllers send.
/// </summary>
public class OperationResult<T>
{
    public bool IsSuccess { get; private init; }
    public int Code { get; private init; }
    public string Message { get; private init; } = "";
    public T? Data { get; private init; }

    public static OperationResult<T> Success(T data, string message, int code = 200)
        => new() { IsSuccess = true, Code = code, Message = message, Data = data };

    public static OperationResult<T> Fail(int code, string message)
        => new() { IsSuccess = false, Code = code, Message = message };
}
