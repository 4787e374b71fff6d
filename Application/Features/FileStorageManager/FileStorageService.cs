using Application.Common.Services.FileDocumentManager;
using Application.Common.Services.FileImageManager;
using Domain.Entities;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Application.Features.FileStorageManager;

/// <summary>
/// Keeps the bytes of each upload under a new unique name in the folder the setting names (under
/// the content root), and a row of type TFile with the original name, extension, size,
/// description and creator.
/// </summary>
public abstract class FileStorageService<TFile>(DataContext context, string folder) where TFile : StoredFile, new()
{
    public async Task<string> UploadAsync(string originalFileName, string extension, byte[] data, long? size,
        string? description, string? createdById, CancellationToken cancellationToken)
    {
        var name = $"{Guid.NewGuid():N}.{extension.TrimStart('.')}";
        Directory.CreateDirectory(folder);
        await File.WriteAllBytesAsync(Path.Combine(folder, name), data, cancellationToken);

        context.Set<TFile>().Add(new TFile
        {
            Name = name,
            OriginalName = originalFileName,
            Extension = extension,
            Size = size,
            Description = description,
            CreatedById = createdById
        });
        await context.SaveChangesAsync(cancellationToken);
        return name;
    }

    public async Task<byte[]> GetFileAsync(string name, CancellationToken cancellationToken)
    {
        // Only names recorded by an upload are read, so a name can never reach outside the folder.
        var known = await context.Set<TFile>().AnyAsync(f => f.Name == name, cancellationToken);
        if (!known)
            throw new FileNotFoundException($"فایلی با نام «{name}» یافت نشد.", name);

        return await File.ReadAllBytesAsync(Path.Combine(folder, name), cancellationToken);
    }
}

public class FileImageService(DataContext context, IConfiguration configuration, IHostEnvironment environment)
    : FileStorageService<FileImage>(context, Path.Combine(environment.ContentRootPath, configuration["FileStorage:ImageFolder"]!)), IFileImageService;

public class FileDocumentService(DataContext context, IConfiguration configuration, IHostEnvironment environment)
    : FileStorageService<FileDocument>(context, Path.Combine(environment.ContentRootPath, configuration["FileStorage:DocumentFolder"]!)), IFileDocumentService;
