using System.Collections;

namespace ValbeLia.Core.Models;

/// <summary>Verilen öğelerin kopyası üzerinde salt okunur liste; kaynak sonradan değişse de etkilenmez.</summary>
public sealed class SnapshotListesi<T> : IReadOnlyList<T>
{
    private readonly T[] _ogeler;

    public SnapshotListesi(IEnumerable<T> ogeler)
    {
        // Copies into a new array here. A lazy source is enumerated once, at construction, and
        // later changes to it are not seen.
        _ogeler = [.. ogeler];
    }

    public T this[int index] => _ogeler[index];

    public int Count => _ogeler.Length;

    /// <summary>
    /// The cast enumerates the array through the generic interface.
    /// </summary>
    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_ogeler).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
