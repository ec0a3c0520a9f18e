using System.Globalization;
using System.Text;

namespace ValbeLia.Core.Util;

/// <summary>
/// Türkçe tutar girişi: binlik ayırıcı '.', ondalık ayırıcı ',' ve en fazla 2 kuruş hanesi
/// ("1.234,56"). '.' dolgu karakteridir (bkz. <see cref="GirdiImleci"/>).
/// </summary>
public static class TutarGiris
{
    private const int KurusHanesi = 2;

    /// <summary>
    /// Girdiyi maskeye döker: ilk ',' ondalık ayırıcıdır, diğer her şeyden yalnız rakamlar kalır;
    /// baştaki sıfırlar atılır, tam kısım üçerli gruplanır. Silerken sonda kalan ',' de atılır.
    /// </summary>
    public static string Yaz(string? ham, bool siliniyor)
    {
        var metin = ham ?? string.Empty;
        var virgul = metin.IndexOf(',');
        // Leading zeros are removed only from the integer part, so "007,50" gives tam "7".
        var tam = Rakamlar(virgul < 0 ? metin : metin[..virgul]).TrimStart('0');
        var kurus = virgul < 0 ? string.Empty : Rakamlar(metin[(virgul + 1)..]);
        if (kurus.Length > KurusHanesi) kurus = kurus[..KurusHanesi];

        if (virgul < 0 || (siliniyor && kurus.Length == 0))
        {
            // If only zeros were typed, e.g. "000", a single "0" is shown. Input with no digits at
            // all leaves the box empty.
            if (tam.Length == 0) return Rakamlar(metin).Length > 0 ? "0" : string.Empty;
            return Grupla(tam);
        }
        // For example, "001234,567" becomes "1.234,56" and ",5" becomes "0,5".
        return (tam.Length == 0 ? "0" : Grupla(tam)) + "," + kurus;
    }

    /// <summary>Maskeli metnin değeri; boş ya da çözülemezse null.</summary>
    public static decimal? Ayristir(string? metin)
    {
        // Thousand dots are dropped and the comma becomes the invariant decimal point, so
        // "1.234,56" gives 1234.56. No sign is allowed, so "-5" gives null.
        var s = (metin ?? string.Empty).Trim().Replace(".", string.Empty).Replace(',', '.');
        return s.Length > 0
               && decimal.TryParse(s, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var deger)
            ? deger
            : null;
    }

    /// <summary>
    /// Serbest sayı girişini sadeleştirir: '.' ',' olur, rakam ve tek ',' dışındaki karakterler atılır,
    /// en fazla 2 ondalık kalır. Sonuç tr-TR ile sayıya çevrilebilir.
    /// </summary>
    public static string Normalle(string? girdi)
    {
        // Here dots are read as decimal commas, not thousands separators: "12.5" gives "12,5", and
        // "1,2,345" gives "1,23".
        var s = new string((girdi ?? string.Empty).Replace('.', ',').Where(c => char.IsAsciiDigit(c) || c == ',').ToArray());
        var virgul = s.IndexOf(',');
        if (virgul < 0) return s;
        var ondalik = s[(virgul + 1)..].Replace(",", string.Empty);
        if (ondalik.Length > KurusHanesi) ondalik = ondalik[..KurusHanesi];
        return s[..virgul] + "," + ondalik;
    }

    private static string Rakamlar(string metin) => new(metin.Where(char.IsAsciiDigit).ToArray());

    private static string Grupla(string tam)
    {
        var sb = new StringBuilder(tam.Length + tam.Length / 3);
        for (var i = 0; i < tam.Length; i++)
        {
            // A dot goes before each digit that starts a group of three counted from the right, so
            // "1234567" becomes "1.234.567".
            if (i > 0 && (tam.Length - i) % 3 == 0) sb.Append('.');
            sb.Append(tam[i]);
        }
        return sb.ToString();
    }
}
