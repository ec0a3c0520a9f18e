/*
 * Defines the feedback thread models (list summary, single message and full thread) plus category
 * and status enums whose extensions map each value to a lowercase code, a Turkish label and, for
 * categories, an emoji. KodDan parses codes back, trimming and lowercasing input; null or
 * unrecognised text falls back to Oneri or Acik, matching the default arms of the outbound
 * switches.
 */
namespace ValbeLia.Core.Models;

/// <summary>Geri bildirim / destek sihirbazı — model sınıfları ve tipsel alanlar.</summary>
public enum GeriBildirimKategori
{
    /// <summary>
    /// Explicit numeric values fix each member's underlying integer.
    /// </summary>
    Oneri = 0,
    Sikayet = 1,
    Hata = 2,
}

public enum GeriBildirimDurum
{
    Acik = 0,
    Cevaplandi = 1,
    Cozuldu = 2,
}

/// <summary>Liste satırı özeti.</summary>
public sealed record GeriBildirimOzet(
    long Id,
    GeriBildirimKategori Kategori,
    string Baslik,
    GeriBildirimDurum Durum,
    string? SonMesajOnizleme,
    DateTimeOffset? SonMesajTarihi,
    int OkunmamisSayisi);

public sealed record GeriBildirimMesaj(
    long Id,
    /// <summary>True = destek ekibinden cevap; false = siz.</summary>
    bool DestekMi,
    string Icerik,
    DateTimeOffset? Tarih);

/// <summary>Bir konunun tamamı.</summary>
public sealed record GeriBildirimDetay(
    long Id,
    GeriBildirimKategori Kategori,
    string Baslik,
    GeriBildirimDurum Durum,
    IReadOnlyList<GeriBildirimMesaj> Mesajlar);

/// <summary>
/// Default arms catch integer values cast outside the three named members and map them to the Oneri
/// forms.
/// </summary>
public static class GeriBildirimKategoriExtensions
{
    /// <summary>Kategorinin metin kodu.</summary>
    public static string Kod(this GeriBildirimKategori k) => k switch
    {
        GeriBildirimKategori.Oneri => "oneri",
        GeriBildirimKategori.Sikayet => "sikayet",
        GeriBildirimKategori.Hata => "hata",
        _ => "oneri",
    };

    public static string Etiket(this GeriBildirimKategori k) => k switch
    {
        GeriBildirimKategori.Oneri => "Öneri",
        GeriBildirimKategori.Sikayet => "Şikayet",
        GeriBildirimKategori.Hata => "Hata",
        _ => "Öneri",
    };

    public static string Emoji(this GeriBildirimKategori k) => k switch
    {
        GeriBildirimKategori.Oneri => "💡",
        GeriBildirimKategori.Sikayet => "⚠\uFE0F",
        GeriBildirimKategori.Hata => "🐞",
        _ => "💡",
    };

    /// <summary>
    /// Example: " Hata " trims and lowercases to "hata" and yields Hata, while "oneri", null and
    /// "xyz" all reach the discard arm, so they return the same Oneri.
    /// </summary>
    public static GeriBildirimKategori KodDan(string? kod) => kod?.Trim().ToLowerInvariant() switch
    {
        "sikayet" => GeriBildirimKategori.Sikayet,
        "hata" => GeriBildirimKategori.Hata,
        _ => GeriBildirimKategori.Oneri,
    };
}

public static class GeriBildirimDurumExtensions
{
    public static string Kod(this GeriBildirimDurum d) => d switch
    {
        GeriBildirimDurum.Acik => "acik",
        GeriBildirimDurum.Cevaplandi => "cevaplandi",
        GeriBildirimDurum.Cozuldu => "cozuldu",
        _ => "acik",
    };

    public static string Etiket(this GeriBildirimDurum d) => d switch
    {
        GeriBildirimDurum.Acik => "Açık",
        GeriBildirimDurum.Cevaplandi => "Cevaplandı",
        GeriBildirimDurum.Cozuldu => "Çözüldü",
        _ => "Açık",
    };

    /// <summary>
    /// Same parsing as the category version: " COZULDU " becomes Cozuldu, while null, empty or
    /// unknown codes yield Acik.
    /// </summary>
    public static GeriBildirimDurum KodDan(string? kod) => kod?.Trim().ToLowerInvariant() switch
    {
        "cevaplandi" => GeriBildirimDurum.Cevaplandi,
        "cozuldu" => GeriBildirimDurum.Cozuldu,
        _ => GeriBildirimDurum.Acik,
    };
}
