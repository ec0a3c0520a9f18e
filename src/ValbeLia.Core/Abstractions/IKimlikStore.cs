/*
 * Async contract to read, write and delete one StoredKimlik. OkuAsync returns a nullable result.
 */
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Auth;

namespace ValbeLia.Core.Abstractions;

public interface IKimlikStore
{
    Task<StoredKimlik?> OkuAsync(CancellationToken ct = default);
    Task YazAsync(StoredKimlik kimlik, CancellationToken ct = default);
    Task SilAsync(CancellationToken ct = default);
}
