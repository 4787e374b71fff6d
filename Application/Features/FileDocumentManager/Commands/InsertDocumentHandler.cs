/*
 * Uploads a file document through MediatR. The validator requires a name, an extension, data and a
 * size. The handler passes these, with the optional description and creator, to
 * IFileDocumentService.UploadAsync and returns the document name the service gives back. That name
 * is what the document query later takes to read the bytes.
 */
using Application.Common.Services.FileDocumentManager;
using FluentValidation;
using MediatR;

namespace Application.Features.FileDocumentManager.Commands;

public class CreateDocumentResult
{
    public string DocumentName { get; init; } = null!;
}

public class CreateDocumentRequest : IRequest<CreateDocumentResult>
{
    public string? OriginalFileName { get; init; }
    public string? Extension { get; init; }
    public byte[]? Data { get; init; }
    public long? Size { get; init; }
    public string? CreatedById { get; init; }
    public string? Description { get; init; }
}

public class CreateDocumentValidator : AbstractValidator<CreateDocumentRequest>
{
    public CreateDocumentValidator()
    {
        RuleFor(x => x.OriginalFileName).NotEmpty();
        RuleFor(x => x.Extension).NotEmpty();
        // NotEmpty fails for a null array as well as for a zero-length one, so an empty upload is
        // rejected.
        RuleFor(x => x.Data).NotEmpty();
        RuleFor(x => x.Size).NotEmpty();
    }
}

public class CreateDocumentHandler(
    IFileDocumentService documentService) : IRequestHandler<CreateDocumentRequest, CreateDocumentResult>
{
    /// <summary>
    /// Size stays nullable here; it goes to the service unchanged.
    /// </summary>
    public async Task<CreateDocumentResult> Handle(CreateDocumentRequest request, CancellationToken cancellationToken)
    {
        // The ! on these three values rests on the validator. Description and CreatedById may
        // still reach the service as null.
        var documentName = await documentService.UploadAsync(
            request.OriginalFileName!,
            request.Extension!,
            request.Data!,
            request.Size,
            request.Description,
            request.CreatedById,
            cancellationToken);

        return new CreateDocumentResult
        {
            DocumentName = documentName
        };
    }
}
