namespace Application.Common.Services.FileImageManager;

public interface IFileImageService
{
    /// <summary>Stores the image and returns its new unique name.</summary>
    Task<string> UploadAsync(string originalFileName, string extension, byte[] data, long? size, string? description, string? createdById, CancellationToken cancellationToken);

    /// <summary>The stored bytes of the image with that name.</summary>
    Task<byte[]> GetFileAsync(string name, CancellationToken cancellationToken);
}
