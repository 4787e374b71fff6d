/*
 * Persists pending work in one call, in cancellable async and synchronous forms.
 */
namespace Application.Common.Repositories;

public interface IUnitOfWork
{
    Task SaveAsync(CancellationToken cancellationToken = default);
    void Save();
}
