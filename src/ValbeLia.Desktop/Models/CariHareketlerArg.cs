namespace ValbeLia.Desktop.Models;

/// <summary>Cari koda tıklanınca istenen hareket sayfası gezinim argümanı.</summary>
public sealed record CariHareketlerArg(
    string CariKod,
    string Unvan,
    string? SrmrkKodu = null);
