/*
 * Async contract to load, save and clear one StoredSession. LoadAsync returns a nullable session.
 */
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Auth;

namespace ValbeLia.Core.Abstractions;

public interface IOturumStore
{
    Task<StoredSession?> LoadAsync(CancellationToken ct = default);
    Task SaveAsync(StoredSession oturum, CancellationToken ct = default);
    Task ClearAsync(CancellationToken ct = default);
}
