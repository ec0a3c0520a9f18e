/*
 * Pure helpers for number fields in order and invoice screens. Maskele filters typed text down to
 * digits with at most one comma-separated fraction. Coz parses text back to a decimal, returning
 * zero for empty or unparseable input. Metin and Yuzde format values with the Bicim.Tr culture.
 */
using System.Globalization;
using System.Linq;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Fatura/sipariş ekranlarındaki sayı davranışlarının saf mantığı.
/// </summary>
public static class SiparisSayi
{
    public static decimal Para2(decimal deger) => SiparisSatirHesap.Para2(deger);

    public static decimal Coz(string? metin)
    {
        var s = (metin ?? string.Empty).Trim();
        if (s.Length == 0) return decimal.Zero;
        // Dots are removed as thousands separators and the comma becomes the decimal point, so
        // "1.234,5" parses as 1234.5, while "1.5" becomes "15" and parses as 15.
        if (decimal.TryParse(s.Replace(".", string.Empty).Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var tr)) return tr;
        if (decimal.TryParse(s.Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var dogal)) return dogal;
        return decimal.Zero;
    }

    /// Basamak filtresi + en fazla <paramref name="maxOndalik"/> basamak.
    public static string Maskele(string? girdi, int maxOndalik = 2)
    {
        // Dots become commas before filtering, so either key types the decimal separator; every
        // character other than ASCII digits and commas is dropped.
        var s = new string((girdi ?? string.Empty).Replace('.', ',').Where(c => char.IsAsciiDigit(c) || c == ',').ToArray());
        if (s.IndexOf(',') is var i && i < 0) return s;
        var tam = s[..i];
        // With maxOndalik 2, "12,3,456" keeps "12" before the first comma, joins the rest into
        // "3456" and cuts it to "34", giving "12,34".
        var ondalik = s[(i + 1)..].Replace(",", string.Empty);
        if (ondalik.Length > maxOndalik) ondalik = ondalik[..maxOndalik];
        return tam + "," + ondalik;
    }

    /// <summary>
    /// The value passes through Para2 first, and the "0.##" format omits zero decimals, so 12.00
    /// prints with no fraction.
    /// </summary>
    public static string Metin(decimal deger) => Para2(deger).ToString("0.##", Bicim.Tr);
    public static string Yuzde(decimal oran) => "%" + oran.ToString("0.##", Bicim.Tr);
}
