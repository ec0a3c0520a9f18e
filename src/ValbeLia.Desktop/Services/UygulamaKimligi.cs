namespace ValbeLia.Desktop.Services;

/// <summary>Uygulamanin adi icin tek dogruluk kaynagi.</summary>
public static class UygulamaKimligi
{
    public const string Ad = "ValbeLia";
    /// <summary>
    /// Must stay const, because GorunenAd is a compile-time concatenation of Ad and this suffix.
    /// </summary>
    private const string DevEki = "";

    /// <summary>Pencere basligi ve kullaniciya gorunen metinler icin ad.</summary>
    public const string GorunenAd = Ad + DevEki;
}
