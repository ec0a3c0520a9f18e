using System.Globalization;
using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Logo'nun ayrı hareket satırları olarak tuttuğu kayıtları tek bir cari
/// belgesi olarak gösterir.
/// </summary>
public sealed record HareketGrubu
{
    /// <summary>
    /// Rejects an empty list because Referans reads Satirlar[0] and Bakiye reads the last row, and
    /// the index build below needs both.
    /// </summary>
    public HareketGrubu(string id, IReadOnlyList<CariHareket> satirlar)
    {
        if (satirlar.Count == 0)
        {
            throw new ArgumentException(
                "Bir hareket grubu en az bir satır içermelidir.",
                nameof(satirlar));
        }

        Id = id;
        Satirlar = satirlar;
        // Must run after Satirlar is assigned, since IndeksKur reads Referans and BelgeReferansi,
        // and both go through Satirlar.
        AramaIndeksi = IndeksKur();
    }

    public string Id { get; }
    public IReadOnlyList<CariHareket> Satirlar { get; }

    /// <summary>
    /// Tarih/BelgeReferansi/... alanları her aramada yeniden formatlanmaz;
    /// bir kez üretilip normalize edilmiş bu dize arama katmanına verilir.
    /// </summary>
    public string AramaIndeksi { get; }

    private string IndeksKur()
    {
        var r = Referans;
        var parcalar = new List<string>
        {
            BelgeReferansi,
            r.Aciklama,
            r.EvrakTipAdi,
            r.Tarih?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            r.Tarih?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture)
        };

        return TurkceArama.Normalize(string.Join(" ",
            parcalar.Where(p => !string.IsNullOrWhiteSpace(p))));
    }

    public CariHareket Referans => Satirlar[0];
    public int EvrakTip => Referans.EvrakTip;

    /// <summary>Gerçek Logo seri değeri; görünen referansla aynı değildir.</summary>
    public string Seri => Referans.Seri.Trim();
    public int Sira => Referans.Sira;
    public string? BelgeNo => Referans.BelgeNo;
    public DateTime? Tarih => Referans.Tarih;
    public string EvrakTipAdi => Referans.EvrakTipAdi;
    public decimal Borc => Satirlar.Sum(s => s.Borc);
    public decimal Alacak => Satirlar.Sum(s => s.Alacak);
    /// <summary>
    /// Taken from the last row rather than summed. With ascending input that is the latest row.
    /// Null if that row has no balance.
    /// </summary>
    public decimal? Bakiye => Satirlar[^1].Bakiye;
    public bool TaslakMi => Referans.TaslakMi;
    public bool IrsaliyeMi => Referans.IrsaliyeMi;
    public bool IadeIrsaliyeMi => Referans.IadeIrsaliyeMi;
    public bool FiyatFarkiMi => Referans.FiyatFarkiMi;
    public bool FaturaEvrakMi => Referans.FaturaEvrakMi;
    public bool KalemlereGidilebilir => Referans.KalemlereGidilebilir;
    public bool AkordeonVarMi => !KalemlereGidilebilir;
    public bool MakbuzPdfAlinabilir =>
        CariHareket.MakbuzPdfAlinabilirMi(EvrakTip, Seri, Sira);

    /// <summary>
    /// Seri + numara + belge no; boş parçalar atlanır.
    /// </summary>
    public string BelgeReferansi
    {
        get
        {
            var b = string.Join("-", Parcalar(
                Seri,
                Sira != 0 ? Sira.ToString(CultureInfo.InvariantCulture) : null));
            // Example: Seri "A", Sira 12 and BelgeNo "F001" give "A-12 - F001". An empty series
            // with Sira 0 leaves just "F001".
            return string.Join(" - ", Parcalar(b, BelgeNo?.Trim()));
        }
    }

    /// <summary>
    /// Ödeme türü ile çek/senet özeti (yoksa açıklama) yan yana gösterilir.
    /// </summary>
    public string AciklamaSeridi => string.Join(" · ", Parcalar(
        Referans.OdemeTuru,
        Referans.CekSenetOzeti ?? Referans.Aciklama));

    private static IEnumerable<string> Parcalar(params string?[] parcalar) =>
        parcalar.Where(p => !string.IsNullOrWhiteSpace(p))!;

    /// <summary>
    /// Logo'nun hareket kayıtlarını belge gruplarına dönüştürür.
    /// Listelenen hareketler artan sırada verilmelidir.
    /// </summary>
    public static IReadOnlyList<HareketGrubu> Hesapla(
        IReadOnlyList<CariHareket> artan)
    {
        // Null or empty input gives an empty list instead of throwing.
        if (artan is null || artan.Count == 0)
        {
            return [];
        }

        // Keeps keys in first-seen order, so groups come out in the order of their first row. The
        // dictionary's order is never used.
        var anahtarlar = new List<string>(artan.Count);
        var kova = new Dictionary<string, List<CariHareket>>(StringComparer.Ordinal);

        for (var i = 0; i < artan.Count; i++)
        {
            var anahtar = Anahtar(artan[i], i);
            if (!kova.TryGetValue(anahtar, out var satirlar))
            {
                satirlar = [];
                kova[anahtar] = satirlar;
                anahtarlar.Add(anahtar);
            }

            // Rows with the same key need not be adjacent. A later row joins the group opened by
            // the earlier one.
            satirlar.Add(artan[i]);
        }

        return [.. anahtarlar.Select(a => new HareketGrubu(a, kova[a]))];
    }

    /// <summary>Logo değeri olan kayıtları belgede, belgeden yoksa tek kayıtta toplar.</summary>
    public static string Anahtar(CariHareket h, int indeks)
    {
        var seri = h.Seri.Trim();
        if (seri.Length > 0 || h.Sira != 0)
        {
            // EvrakTip is part of the key, so the same series and number under different document
            // types stay separate. Example: "3-A-12".
            return $"{h.EvrakTip}-{seri}-{h.Sira}";
        }

        var belgeNo = h.BelgeNo?.Trim() ?? string.Empty;
        // Rows with no series, number or document number each get their own group. The row index
        // keeps these keys unique.
        return belgeNo.Length > 0 ? $"belge-{belgeNo}" : $"satir-{indeks}";
    }
}
