/*
 * Async contract returning a read-only list of Katalog records. The call is cancellable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IKatalogService
{
    Task<IReadOnlyList<Katalog>> GetKataloglarAsync(CancellationToken ct = default);
}
