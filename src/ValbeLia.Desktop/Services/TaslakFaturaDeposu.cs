using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Kalemle Fatura sihirbazinin «Taslak isle» sonucunu tutan tekil depo. Sonuc
/// yazildiginda, hatayla sonuclandiginda veya temizlendiginde Degisti olayi tetiklenir.
/// </summary>
public sealed class TaslakFaturaDeposu
{
    public TaslakDurumu Durum { get; private set; } = TaslakDurumu.Baslangic;
    public event EventHandler Degisti;

    public void Yaz(IReadOnlyList<TaslakFatura> faturalar)
    {
        // Overwrites any earlier state, including an error-concluded one, and marks it concluded.
        Durum = new TaslakDurumu(faturalar, Sonuclandi: true);
        Degisti?.Invoke(this, EventArgs.Empty);
    }

    public void HataylaSonuclandi()
    {
        // Once concluded, a later error neither changes the state nor raises a second event.
        if (Durum.Sonuclandi) return;
        Durum = Durum with { Sonuclandi = true };
        Degisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Verilen carinin taslak satirlari, sirali; sonuc henuz yoksa null.</summary>
    public IReadOnlyList<TaslakFatura> CariSatirlari(string cariKod)
    {
        var faturalar = Durum.Faturalar;
        // Null means no result yet, which differs from an empty list for a cari with no lines.
        return faturalar == null
            ? null
            : TaslakFatura.Sirala(faturalar.Where(f => f.CariKod == cariKod));
    }

    /// <summary>Cari bazinda, TL sayilan satirlarin tutar toplami.</summary>
    public IReadOnlyDictionary<string, decimal> Toplamlar() =>
        (Durum.Faturalar ?? [])
        .Where(f => f.TlSayilir)
        .GroupBy(f => f.CariKod, StringComparer.Ordinal)
        .ToDictionary(g => g.Key, g => g.Sum(f => f.Tutar ?? 0m), StringComparer.Ordinal);

    public void Temizle()
    {
        Durum = TaslakDurumu.Baslangic;
        Degisti?.Invoke(this, EventArgs.Empty);
    }
}
