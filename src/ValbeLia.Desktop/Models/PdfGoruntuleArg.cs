namespace ValbeLia.Desktop.Models;

/// <summary>
/// PDF görüntüleyici gezinim argümanı: belge ya yerel dosya yolundan
/// (<see cref="YerelDosyaYolu"/>) ya da bellekteki baytlardan (<see cref="Bytes"/> +
/// <see cref="DosyaAdi"/>) gelir.
/// </summary>
public sealed record PdfGoruntuleArg(
    string Baslik,
    string? YerelDosyaYolu = null,
    byte[]? Bytes = null,
    string? DosyaAdi = null,
    bool SonSayfa = false);
