namespace ValbeLia.Core.Util;

/// <summary>
/// Sipariş satırının tutar hesabı: brüt fiyat × miktar, üzerine ISK-1, ISK-2 … sırasıyla
/// zincirleme uygulanan indirimler.
/// </summary>
public static class SiparisSatirHesap
{
    /// <summary>Kuruşa yuvarlar (yarım kuruş yukarı).</summary>
    public static decimal Para2(decimal deger) => decimal.Round(deger, 2, MidpointRounding.AwayFromZero);

    /// <summary>En az bir indirim oranı var mı?</summary>
    public static bool IskontoVar(IReadOnlyList<decimal> oranlar) => oranlar.Any(o => o > 0);

    /// <summary>İndirim öncesi satır tutarı.</summary>
    public static decimal Tutar(decimal brutFiyat, decimal miktar) => Para2(brutFiyat * miktar);

    /// <summary>Zincirleme indirim tutarı: tutar − tutar × Π(1 − oran/100).</summary>
    public static decimal IskontoTutar(decimal tutar, IReadOnlyList<decimal> oranlar)
        => Para2(tutar - tutar * KalanOran(oranlar));

    /// <summary>Oranların etiketi ("%10+5"); indirim yoksa boş.</summary>
    public static string OranMetni(IReadOnlyList<decimal> oranlar)
    {
        // Example: rates 10, 0 and 5 give "%10+5". Zero and negative rates are dropped.
        var dolu = oranlar.Where(o => o > 0).ToList();
        return dolu.Count == 0
            ? string.Empty
            : "%" + string.Join("+", dolu.Select(o => o.ToString("0.##", Bicimler.Tr)));
    }

    /// <summary>
    /// Fiyat yanıtındaki birim (net) fiyat, brüt fiyat ve oranlardan sepetin kullandığı
    /// BRÜT fiyatı ve dolu oranları çıkarır. Brüt gelmediyse net fiyattan oranlarla geri
    /// hesaplanır; oran yoksa brüt, net fiyatın kendisidir (indirimsiz).
    /// </summary>
    public static (decimal Brut, IReadOnlyList<decimal> Oranlar) KirilimCoz(
        decimal birimFiyat, decimal? brutFiyat, List<decimal>? oranlar)
    {
        IReadOnlyList<decimal> dolu = (oranlar ?? []).Where(o => o > 0).ToList();
        if (dolu.Count == 0) return (birimFiyat, dolu);
        // A given gross price wins only when positive. Null or zero falls through to
        // back-calculation.
        if (brutFiyat is > 0) return (brutFiyat.Value, dolu);
        var kalan = KalanOran(dolu);
        // Example: net 85.50 with rates 10 and 5 gives remaining share 0.855 and gross 100. A 100%
        // rate makes the share 0, and the net price is returned. The result is not rounded.
        return kalan > 0 ? (birimFiyat / kalan, dolu) : (birimFiyat, dolu);
    }

    // İndirimler sonrası kalan pay: Π(1 − oran/100).
    private static decimal KalanOran(IReadOnlyList<decimal> oranlar)
    {
        var kalan = 1m;
        foreach (var o in oranlar)
        {
            // The rates multiply rather than add. Example: 10 and 5 leave 0.9 × 0.95 = 0.855, a
            // 14.5% total discount, not 15%.
            if (o > 0) kalan *= 1m - o / 100m;
        }
        return kalan;
    }
}
