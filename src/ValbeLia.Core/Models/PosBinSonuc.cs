namespace ValbeLia.Core.Models;

/// <summary>
/// BIN'den banka çözümlemesinin sonucu.
/// </summary>
public sealed record PosBinSonuc(
    // BIN tanındı mı
    bool Taninan,
    // banka kodu; bilinmiyorsa null
    string? BankaKod,
    // Yalnız bilgi amaçlı isim
    string? BankaAd,
    // CREDIT/DEBIT
    string KartTipi,
    // mastercard/visa
    string Marka,
    bool TaksitYapilabilir,
    // BankaKod için vitrin logo yolu
    string? LogoUrl);
