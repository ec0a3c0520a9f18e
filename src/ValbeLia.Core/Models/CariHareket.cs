using System.Collections.Generic;
using System.Linq;
using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Ortak Cari Hareketlerden tek bir Muhasebe fişini okuyabilmek için.
/// </summary>
/// <param name="Tarih">Tarih</param>
/// <param name="EvrakTip">EvrakTip</param>
/// <param name="Seri">Seri</param>
/// <param name="Sira">Sira</param>
/// <param name="BelgeNo">BelgeNo</param>
/// <param name="Aciklama">Aciklama</param>
/// <param name="Borc">Borc</param>
/// <param name="Alacak">Alacak</param>
/// <param name="Bakiye">Bakiye</param>
/// <param name="Tip">Tip</param>
/// <param name="Cinsi">Cinsi</param>
/// <param name="FaturaGuid">FaturaGuid</param>
/// <param name="EBelgeGonderildi">EBelgeGonderildi</param>
/// <param name="CekSenetBorclu">CekSenetBorclu</param>
/// <param name="CekSenetVade">CekSenetVade</param>
public sealed record CariHareket(
    DateTime? Tarih,
    int EvrakTip,
    string? Seri,
    int Sira,
    string? BelgeNo,
    string? Aciklama,
    decimal Borc,
    decimal Alacak,
    decimal? Bakiye,
    int? Tip,
    int? Cinsi,
    string? FaturaGuid,
    bool? EBelgeGonderildi,
    string? CekSenetBorclu = null,
    DateTime? CekSenetVade = null)
{
    // EvrakTip değerleri: 0 Fatura, 1 Tahsilat Makbuzu, 13 İrsaliye.
    public const int EvrakTipBilinmiyor = -1;

    /// <summary>
    /// Bekleyen iade irsaliyesi satırları için ayrılmış evrak tipi — fatura
    /// evrağı olmadığından <see cref="KalemlereGidilebilir"/> false.
    /// </summary>
    public const int EvrakTipBekleyenIade = 901;

    /// <summary>
    /// Type 63 counts as an invoice alongside 0. It drives KalemlereGidilebilir, TaslakMi and
    /// FiyatFarkiMi.
    /// </summary>
    public bool FaturaEvrakMi => EvrakTip is 0 or 63;
    public bool KalemlereGidilebilir => FaturaEvrakMi && !string.IsNullOrWhiteSpace(FaturaGuid);

    /// <summary>
    /// E-belgesi gönderilmemiş fatura evrağı (EBelgeGonderildi false); null
    /// değer taslak sayılmaz.
    /// </summary>
    public bool TaslakMi => FaturaEvrakMi && EBelgeGonderildi == false;

    public bool IrsaliyeMi => EvrakTip == 13;

    /// <summary>
    /// Bekleyen iade irsaliyesi (EvrakTip 901) mi?
    /// </summary>
    public bool IadeIrsaliyeMi => EvrakTip == EvrakTipBekleyenIade;

    /// <summary>
    /// Cinsi 15 olan fatura evrağı — fiyat farkı faturası.
    /// </summary>
    public bool FiyatFarkiMi => FaturaEvrakMi && Cinsi.GetValueOrDefault() == 15;

    /// <summary>
    /// Alacak borçtan büyükse "Alacak", değilse "Borç".
    /// </summary>
    public string YonAdi => Alacak > Borc ? "Alacak" : "Borç";

    /// <summary>
    /// Ödeme/Tahsilat satırındaki Cinsi'ye göre tür adı; tanınmayan değer → null.
    /// </summary>
    public string? OdemeTuru => Cinsi switch
    {
        0  => "Nakit",
        1  => "Müşteri Çeki",
        2  => "Müşteri Senedi",
        3  => "Firma Çeki",
        5  => "Dekont",
        19 => "Kredi Kartı",
        41 => "Firma Kredi Kartı",
        _  => null,
    };

    /// <summary>
    /// Çek/Senet cari kaydı — Cinsi 1 ile 4 arasında.
    /// </summary>
    public bool CekSenetMi => Cinsi is 1 or 2 or 3 or 4;

    /// <summary>
    /// Unlisted codes fall back to "Belge", and 37 and 57 share one label. 901 is the reserved
    /// return-waybill type.
    /// </summary>
    public string EvrakTipAdi => EvrakTip switch
    {
        0   => "Kestiğiniz Fatura",
        1   => "Tahsilat Makbuzu",
        13  => "İrsaliye",
        31  => "Borç Dekontu",
        32  => "Alacak Dekontu",
        33  => "Virman Dekontu",
        34  => "Gönderdiğiniz Havale",
        35  => "Aldığınız Havale",
        37 or 57 => "Cari Virman",
        43  => "Çek İade Giriş",
        44  => "Senet İade Giriş",
        47  => "Çek İade Çıkış",
        48  => "Senet İade Çıkış",
        63  => "Fatura",
        64  => "Size Yapılan Ödeme",
        78  => "Senet İade Bordrosu",
        80  => "Çek İade Bordrosu",
        81  => "Teminat Çek İade",
        84  => "Protestolu Senet İade",
        86  => "Karşılıksız Çek İade",
        96  => "Senet Çıkış Bordrosu",
        EvrakTipBekleyenIade => "İade İrsaliyeniz",
        _   => "Belge",
    };

    /// <summary>Vade, borçlunun ilk iki kelimesi ve tür ("Çeki"/"Senedi") ile
    /// tek satır özet. Çek/senet değilse ya da borçlu yoksa <c>null</c>.</summary>
    public string? CekSenetOzeti
    {
        get
        {
            if (!CekSenetMi)
                return null;
            // Without a borçlu name the whole summary is dropped, even when a due date exists.
            var ad = IlkIkiKelimeBaslikDuzeni(CekSenetBorclu);
            if (ad is null)
                return null;
            var vade = CekSenetVade?.ToString("dd.MM.yy", Bicimler.Tr);
            // Cinsi 1 and 3 are cheques. Cinsi 2 and 4 are labelled "Senedi".
            var tur = Cinsi is 1 or 3
                ? "Çeki"
                : "Senedi";
            // A missing due date is left out instead of leaving a gap. The order is date, name,
            // type.
            return string.Join(" ", new[] { vade, ad, tur }.Where(p => !string.IsNullOrEmpty(p)));
        }
    }

    private static string? IlkIkiKelimeBaslikDuzeni(string? ham)
    {
        // A null separator splits on any whitespace. Removing empty entries keeps kucuk[..1] from
        // failing on an empty word.
        var kelimeler = (ham ?? string.Empty).Split(
            (char[]?)null,
            StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var ilkIkisi = kelimeler.Take(2)
            .Select(k =>
            {
                // The whole word is lowercased, then only its first character is uppercased with
                // the same culture.
                var kucuk = k.ToLower(Bicimler.Tr);
                return kucuk[..1].ToUpper(Bicimler.Tr) + kucuk[1..];
            })
            .ToArray();
        return ilkIkisi.Length == 0
            ? null
            : string.Join(" ", ilkIkisi);
    }

    /// <summary>
    /// Makbuz PDF'i alınabilen evrak tipleri: 1 Tahsilat Makbuzu ve 34 Havale.
    /// </summary>
    private static readonly int[] MakbuzPdfEvrakTipleri = [1, 34];

    /// <summary>
    /// Requires type 1 or 34 and a nonzero sira. A seri equal to "X" after trimming, in any case,
    /// is excluded, and a null seri is allowed.
    /// </summary>
    public bool MakbuzPdfAlinabilir => MakbuzPdfAlinabilirMi(EvrakTip, Seri, Sira);

    /// <summary>
    /// <see cref="MakbuzPdfAlinabilir"/> ile aynı kural; elde hareket nesnesi
    /// olmadan da kullanılabilsin diye.
    /// </summary>
    public static bool MakbuzPdfAlinabilirMi(int evrakTip, string? seri, int sira)
        => MakbuzPdfEvrakTipleri.Contains(evrakTip)
            && sira != 0
            && !(seri?.Trim() ?? string.Empty).Equals(GizliMakbuzSerisi, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Makbuz PDF'i alınamayan seri.
    /// </summary>
    private const string GizliMakbuzSerisi = "X";
}
