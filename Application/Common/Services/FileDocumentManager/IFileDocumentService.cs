namespace Application.Common.Services.FileDocumentManager;

public interface IFileDocumentService
{
    /// <summary>Stores the document and returns its new unique name.</summary>
    Task<string> UploadAsync(string originalFileName, string extension, byte[] data, long? size, string? description, string? createdById, CancellationToken cancellationToken);

    /// <summary>The stored bytes of the document with that name.</summary>
    Task<byte[]> GetFileAsync(string name, CancellationToken cancellationToken);
}
