using System.Collections.Generic;

namespace ValbeLia.Core.Models;

/// <summary>
/// Ödemelerim listesinin bir sayfası; ToplamSayi sayfaya düşen kayıt
/// sayısından bağımsız toplam kayıt sayısıdır.
/// </summary>
public sealed record KartOdemelerim(int ToplamSayi, IReadOnlyList<KartOdemem> Kayitlar);
