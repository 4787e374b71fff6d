/*
 * Uploads an image through MediatR in the same way as documents. The validator requires a name, an
 * extension, data and a size. The handler passes these, with the optional description and creator,
 * to IFileImageService.UploadAsync and returns the image name that the service gives back, which
 * the image query takes to read the bytes.
 */
using Application.Common.Services.FileImageManager;
using FluentValidation;
using MediatR;

namespace Application.Features.FileImageManager.Commands;

public class CreateImageResult
{
    public string ImageName { get; init; } = null!;
}

public class CreateImageRequest : IRequest<CreateImageResult>
{
    public string? OriginalFileName { get; init; }
    public string? Extension { get; init; }
    public byte[]? Data { get; init; }
    public long? Size { get; init; }
    public string? CreatedById { get; init; }
    public string? Description { get; init; }
}

public class CreateImageValidator : AbstractValidator<CreateImageRequest>
{
    public CreateImageValidator()
    {
        RuleFor(x => x.OriginalFileName).NotEmpty();
        RuleFor(x => x.Extension).NotEmpty();
        // A null array and a zero-length one both fail NotEmpty.
        RuleFor(x => x.Data).NotEmpty();
        RuleFor(x => x.Size).NotEmpty();
    }
}

public class CreateImageHandler(
    IFileImageService imageService) : IRequestHandler<CreateImageRequest, CreateImageResult>
{
    /// <summary>
    /// Size is passed through still nullable.
    /// </summary>
    public async Task<CreateImageResult> Handle(CreateImageRequest request, CancellationToken cancellationToken)
    {
        // The ! on these three values rests on the validator. Description and CreatedById may
        // still reach the service as null.
        var imageName = await imageService.UploadAsync(
            request.OriginalFileName!,
            request.Extension!,
            request.Data!,
            request.Size,
            request.Description,
            request.CreatedById,
            cancellationToken);

        return new CreateImageResult
        {
            ImageName = imageName
        };
    }
}
