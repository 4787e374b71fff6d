/*
 * Returns a stored image's bytes by name. The validator requires a non-empty name, and the handler
 * reads the bytes from IFileImageService.GetFileAsync.
 */
using Application.Common.Services.FileImageManager;
using FluentValidation;
using MediatR;

namespace Application.Features.FileImageManager.Queries;

public class GetImageResult
{
    public byte[] Data { get; init; } = null!;
}

public class GetImageRequest : IRequest<GetImageResult>
{
    public string? ImageName { get; init; }
}

public class GetImageValidator : AbstractValidator<GetImageRequest>
{
    public GetImageValidator()
    {
        RuleFor(x => x.ImageName).NotEmpty();
    }
}

public class GetImageHandler(
    IFileImageService imageService) : IRequestHandler<GetImageRequest, GetImageResult>
{
    public async Task<GetImageResult> Handle(GetImageRequest request, CancellationToken cancellationToken)
    {
        // ?? "" only meets the non-null parameter; the validator already requires a name.
        var data = await imageService.GetFileAsync(request.ImageName ?? "", cancellationToken);

        return new GetImageResult
        {
            Data = data
        };
    }
}
