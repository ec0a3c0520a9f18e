using System.Globalization;

namespace ValbeLia.Core.Util;

/// <summary>Uygulama genelindeki Türkçe biçimleme kültürü.</summary>
public static class Bicimler
{
    /// <summary>tr-TR: "1.234,50", "1 Mayıs 2024, Çarşamba"; Türkçe büyük/küçük harf ve sıralama.</summary>
    public static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
}
