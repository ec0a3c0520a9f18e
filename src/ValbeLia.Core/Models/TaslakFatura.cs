/*
 * Models pending draft invoices as cards: each record derives a title, a normalized search index
 * and a stable key, Sirala orders a batch, and TaslakOzeti totals only TL-counted drafts.
 */
using System.Globalization;
using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

// TaslakFatura + TaslakOzeti: mobil "Bekleyen fatura" kartı. Henüz
// kesinleşmemiş (taslak) faturalar ayrı kart olarak listelenir; UUID'si olan
// satır için PDF indirilebilir. Özet yalnız TL sayılan taslakları toplar.
public sealed record TaslakFatura(
    string CariKod, string? Uuid, string? BelgeNo,
    DateTime? Tarih, string? FaturaTuru, decimal? Tutar, string? DovizKodu)
{
    // TL sayılan = tutar dolu + döviz boş/TRY; dövizli taslaklar özete
    // karışmaz.
    public bool TlSayilir => Tutar != null && (DovizKodu == null || DovizKodu == "TRY");

    // Yalnız UUID'si olan satır PDF isteyebilir.
    public bool PdfAlinabilir => !string.IsNullOrWhiteSpace(Uuid);

    /// <summary>
    /// The type is trimmed and compared case-insensitively, so " iade " also marks a return
    /// invoice.
    /// </summary>
    private bool IadeMi => string.Equals(FaturaTuru?.Trim(), "IADE",
        StringComparison.OrdinalIgnoreCase);

    public string Baslik => IadeMi
        ? "Kestiğiniz İade Faturası"
        : "Kestiğiniz Fatura";

    /// <summary>
    /// Both ISO and dotted date forms are indexed so either typed form matches; blank parts are
    /// dropped before joining.
    /// </summary>
    public string AramaIndeksi => TurkceArama.Normalize(string.Join(" ",
        new[] { Baslik, "bekleyen fatura taslak", BelgeNo,
            Tarih?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            Tarih?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) }
            .Where(p => !string.IsNullOrWhiteSpace(p))));

    /// <summary>
    /// Without a UUID the key falls back to CariKod plus BelgeNo, or else the date and amount.
    /// </summary>
    public string Anahtar =>
        "taslak-" + (string.IsNullOrWhiteSpace(Uuid)
            ? CariKod + "-" + (BelgeNo ?? $"{Tarih?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}-{Tutar}")
            : Uuid);

    public static IReadOnlyList<TaslakFatura> Sirala(
        IEnumerable<TaslakFatura> faturalar)
    {
        var l = new List<TaslakFatura>();
        // Dated drafts come first, oldest first, ties broken by ordinal BelgeNo; undated drafts go
        // last.
        l.AddRange(faturalar
            .OrderBy(f => f.Tarih == null)
            .ThenBy(f => f.Tarih ?? DateTime.MinValue)
            .ThenBy(f => f.BelgeNo ?? string.Empty, StringComparer.Ordinal));
        return new SnapshotListesi<TaslakFatura>(l);
    }
}

public sealed record TaslakOzeti(decimal Tutar, int Adet)
{
    public static readonly TaslakOzeti Bos = new(0, 0);

    public bool BosMu => Adet == 0;

    public static TaslakOzeti Hesapla(IEnumerable<TaslakFatura>? faturalar)
    {
        if (faturalar == null) return Bos;
        // Example: 100 TRY, 50 with no currency and 30 USD give Tutar 150, Adet 2.
        var l = faturalar.Where(f => f.TlSayilir).ToList();
        return new TaslakOzeti(l.Sum(f => f.Tutar ?? 0), l.Count);
    }
}
