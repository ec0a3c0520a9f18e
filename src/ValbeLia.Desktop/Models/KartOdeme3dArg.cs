namespace ValbeLia.Desktop.Models;

/// <summary>
/// Kart ödeme sayfası gezinim argümanı: seçilen banka POS ayarı
/// (<c>BankaPosAyarId</c>) ve ödenecek tutar (<c>Tutar</c>).
/// </summary>
public sealed record KartOdeme3dArg(
    int BankaPosAyarId,
    decimal Tutar);
