/*
 * Fetches a stored document's bytes by the name that the upload returned. The validator requires a
 * non-empty name, and the handler hands it to IFileDocumentService.GetFileAsync.
 */
using Application.Common.Services.FileDocumentManager;
using FluentValidation;
using MediatR;

namespace Application.Features.FileDocumentManager.Queries;

public class GetDocumentResult
{
    public byte[] Data { get; init; } = null!;
}

public class GetDocumentRequest : IRequest<GetDocumentResult>
{
    public string? DocumentName { get; init; }
}

public class GetDocumentValidator : AbstractValidator<GetDocumentRequest>
{
    public GetDocumentValidator()
    {
        RuleFor(x => x.DocumentName).NotEmpty();
    }
}

public class GetDocumentHandler(
    IFileDocumentService documentService) : IRequestHandler<GetDocumentRequest, GetDocumentResult>
{
    public async Task<GetDocumentResult> Handle(GetDocumentRequest request, CancellationToken cancellationToken)
    {
        // The ?? "" only satisfies the non-null parameter; a valid request already carries a
        // non-empty name.
        var data = await documentService.GetFileAsync(request.DocumentName ?? "", cancellationToken);

        return new GetDocumentResult
        {
            Data = data
        };
    }
}
