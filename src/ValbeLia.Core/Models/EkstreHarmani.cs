using ValbeLia.Core.Util;
namespace ValbeLia.Core.Models;

/// <summary>
/// Ekstrede ya bir hareket ya da bir taslak fatura taşıyan tek bir satır.
/// </summary>
public readonly record struct EkstreSatiri<T>(T? Hareket, TaslakFatura? Taslak) where T : class
{
    public bool TaslakMi => Taslak is not null;
}

/// <summary>
/// Hareket listesiyle taslak listesini TARİH sırasında tek akışta harmanlar.
/// Her taslak, tarihi kendi tarihini geçmeyen hareketlerden hemen sonra gelir;
/// tarihi olmayan taslak kalan bütün hareketlerden sonra eklenir.
/// </summary>
public static class EkstreHarmani
{
    public static IReadOnlyList<EkstreSatiri<T>> Olustur<T>(
        IReadOnlyList<T> gruplar,
        Func<T, DateTime?> tarihSecici,
        IReadOnlyList<TaslakFatura> taslaklar) where T : class
    {
        if (taslaklar is null || taslaklar.Count == 0)
            return [.. gruplar.Select(g => new EkstreSatiri<T>(g, null))];

        var siraliTaslaklar = TaslakFatura.Sirala(taslaklar);
        var liste = new List<EkstreSatiri<T>>(gruplar.Count + siraliTaslaklar.Count);
        // Shared cursor that only moves forward, so each hareket is added exactly once and in
        // input order.
        var i = 0;
        foreach (var t in siraliTaslaklar)
        {
            if (t.Tarih is not DateTime td)
            {
                for (; i < gruplar.Count; i++)
                    liste.Add(new EkstreSatiri<T>(gruplar[i], null));
            }
            else
            {
                for (; i < gruplar.Count; i++)
                {
                    var hareketTarih = tarihSecici(gruplar[i]);
                    // Only the date part counts: a same-day hareket stays before the taslak, and
                    // one with no date never stops the run.
                    if (hareketTarih is DateTime dt && dt.Date > td.Date)
                        break;
                    liste.Add(new EkstreSatiri<T>(gruplar[i], null));
                }
            }
            // Each taslak is added exactly once, even when no hareket precedes it.
            liste.Add(new EkstreSatiri<T>(null, t));
        }
        // Hareket dated after the last taslak.
        for (; i < gruplar.Count; i++)
            liste.Add(new EkstreSatiri<T>(gruplar[i], null));
        return liste;
    }
}
