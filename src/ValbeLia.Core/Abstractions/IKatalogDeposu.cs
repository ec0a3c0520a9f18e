/*
 * Local store contract for Katalog items: a manifest list that is read and written whole,
 * synchronous state queries, async preparation calls that return string paths, downloads that
 * report progress, and several cleanup calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IKatalogDeposu
{
    bool IndirilmisMi(Katalog katalog);

    /// <summary>Önceden yazılmış yerel katalog listesi.</summary>
    IReadOnlyList<Katalog> ManifestOku();

    void ManifestYaz(IReadOnlyList<Katalog> kataloglar);

    bool GuncelMi(Katalog katalog);
    bool GuncellemeVarMi(Katalog katalog);

    string YerelYol(Katalog katalog);

    Task<string> OnizlemeHazirlaAsync(Katalog katalog, CancellationToken ct = default);
    void OnizlemeSil(Katalog katalog);
    Task<string> KucukResimHazirlaAsync(Katalog katalog, CancellationToken ct = default);
    void KucukResimSil(Katalog katalog);

    /// <summary>
    /// ilerleme is optional and defaults to null. The returned string has the same type as
    /// YerelYol's result.
    /// </summary>
    Task<string> IndirAsync(Katalog katalog, IProgress<double>? ilerleme = null, CancellationToken ct = default);
    /// <summary>
    /// Suruyor and SonOran are synchronous and take only the Katalog. They can be queried while an
    /// IndirAsync call is still pending.
    /// </summary>
    bool Suruyor(Katalog katalog);
    double SonOran(Katalog katalog);
    void Temizle();
    long ToplamBoyut();

    void ArtiklariTemizle();

    void YetimleriTemizle(IReadOnlySet<string> gecerliIdler);
}
