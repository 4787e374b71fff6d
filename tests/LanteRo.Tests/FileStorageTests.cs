/*
 * Sends the image and document MediatR requests straight to the mediator instead of going through
 * HTTP. It checks that stored bytes and metadata come back under the generated names. It also
 * checks that a request with no data fails validation without storing anything, and that an
 * unknown document name raises FileNotFoundException.
 */
using Application.Features.FileDocumentManager.Commands;
using Application.Features.FileDocumentManager.Queries;
using Application.Features.FileImageManager.Commands;
using Application.Features.FileImageManager.Queries;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace LanteRo.Tests;

public class FileStorageTests
{
    private readonly TestApp _app = TestApp.Instance;

    /// <summary>
    /// Each request runs in a new DI scope, so scoped services such as the DataContext are not
    /// shared between calls.
    /// </summary>
    private async Task<T> Send<T>(IRequest<T> request)
    {
        using var scope = _app.Services.CreateScope();
        return await scope.ServiceProvider.GetRequiredService<IMediator>().Send(request);
    }

    [Fact]
    public async Task Uploaded_image_and_document_come_back_by_their_names()
    {
        byte[] image = [137, 80, 78, 71, 1, 2, 3], document = "%PDF-1.4 سند"u8.ToArray();

        // The generated names returned by the create requests are the only keys used to read the
        // files back.
        var imageName = (await Send(new CreateImageRequest { OriginalFileName = "logo.png", Extension = "png", Data = image, Size = image.Length })).ImageName;
        var documentName = (await Send(new CreateDocumentRequest { OriginalFileName = "a.pdf", Extension = "pdf", Data = document, Size = document.Length, Description = "قرارداد" })).DocumentName;

        Assert.Equal(image, (await Send(new GetImageRequest { ImageName = imageName })).Data);
        Assert.Equal(document, (await Send(new GetDocumentRequest { DocumentName = documentName })).Data);
        var row = await _app.Db(db => db.FileDocument.SingleAsync(f => f.Name == documentName));
        // Original name, size (compared as long?) and description of the stored row are checked
        // together as one tuple.
        Assert.Equal(("a.pdf", (long?)document.Length, "قرارداد"), (row.OriginalName, row.Size, row.Description));
    }

    [Fact]
    public async Task Request_without_data_is_rejected_before_storing_and_unknown_name_fails()
    {
        // Counting first lets the final assertion show that the rejected request added no image
        // row, whatever rows other tests left.
        var before = await _app.Db(db => db.FileImage.CountAsync());

        // Data is left unset while Size still says 3; a ValidationException is expected before
        // anything is stored.
        await Assert.ThrowsAsync<ValidationException>(() => Send(new CreateImageRequest { OriginalFileName = "x.png", Extension = "png", Size = 3 }));
        await Assert.ThrowsAsync<FileNotFoundException>(() => Send(new GetDocumentRequest { DocumentName = "missing.pdf" }));
        Assert.Equal(before, await _app.Db(db => db.FileImage.CountAsync()));
    }
}
