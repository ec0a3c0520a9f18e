using System.Linq;

namespace ValbeLia.Desktop.Services;

/// <summary>Telefon numarasının ekranda gösterilen biçimi: "0 532 123 45 67".</summary>
public static class TelefonGorunum
{
    /// <summary>
    /// 10 haneli (başında 0 olsun olmasın) numarayı gruplar; tanınmayan metin
    /// olduğu gibi, boş değer boş metin döner.
    /// </summary>
    public static string Bicimle(string? ham)
    {
        if (string.IsNullOrWhiteSpace(ham)) return string.Empty;
        var rakamlar = new string(ham.Where(char.IsAsciiDigit).ToArray());
        // An 11-digit number with a leading 0 becomes 10 digits, so "0532 123 45 67" formats as "0
        // 532 123 45 67".
        if (rakamlar.Length == 11 && rakamlar[0] == '0') rakamlar = rakamlar[1..];
        // Any other digit count returns the trimmed input, not the digits.
        if (rakamlar.Length != 10) return ham.Trim();
        return $"0 {rakamlar[..3]} {rakamlar[3..6]} {rakamlar[6..8]} {rakamlar[8..]}";
    }
}
