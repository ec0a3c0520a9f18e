namespace ValbeLia.Core.Util;

/// <param name="Tarih">Fatura tarihi.</param>
/// <param name="Tutar">Pozitif tutar; sıfır ve altı bir kalem varsa hesap yapılmaz.</param>
public readonly record struct ValorGirdi(
    DateOnly Tarih,
    double Tutar);

/// <summary>
/// Ortalama vade, ağırlığı yalnız fatura tutarı olan ağırlıklı ortalama
/// gün farkının yuvarlanışıdır.
/// </summary>
public sealed record ValormatikSonuc(
    DateOnly OrtalamaVadeTarihi,
    long OrtalamaVadeGun,
    double ToplamTutar);

/// <summary>
/// Vade algoritması: ağırlık yalnız fatura tutarıdır.
/// </summary>
public static class Valormatik
{
    /// <summary>
    /// Kalemler boşsa ya da herhangi bir kalemin tutarı sıfır veya altıysa null.
    /// </summary>
    public static ValormatikSonuc? Hesapla(IReadOnlyList<ValorGirdi> kalemler, DateOnly bugun)
    {
        if (kalemler.Count == 0) return null;

        var agirlikliGunToplami = 0.0;
        var toplamTutar = 0.0;

        foreach (var (tarih, tutar) in kalemler)
        {
            // One non-positive amount rejects the whole list, not just that item.
            if (tutar <= 0) return null;
            // Tarih ile bugün arasındaki tam gün farkı.
            var gunFarki = tarih.DayNumber - bugun.DayNumber;
            agirlikliGunToplami += gunFarki * tutar;
            toplamTutar += tutar;
        }

        if (toplamTutar <= 0) return null;

        // For example, 100 due in 10 days and 300 due in 40 days give (1000 + 12000) / 400 = 32.5,
        // which rounds to 33.
        var ortalama = agirlikliGunToplami / toplamTutar;
        var yuvarlanmis = Yuvarla(ortalama);
        // Past invoice dates give negative day counts, so the result date can fall before today.
        return new ValormatikSonuc(bugun.AddDays((int)yuvarlanmis), yuvarlanmis, toplamTutar);
    }

    /// <summary>
    /// .5 ve üstü yukarı gider, -6.5 gibi negatif yarımlar -6'ya yuvarlanır.
    /// </summary>
    internal static long Yuvarla(double deger) => (long)Math.Floor(deger + 0.5);
}
