namespace ValbeLia.Core.Util;

/// <summary>
/// Kartın son kullanma tarihi girişi: "AA/YY" maskesi ('/' dolgu karakteridir, bkz. <see cref="GirdiImleci"/>).
/// <c>bugun</c> verilmezse Türkiye tarihi (<see cref="TrZaman"/>) kullanılır.
/// </summary>
public static class SonKullanma
{
    /// <summary>Kabul edilen en ileri yıl: bu yıldan en fazla bu kadar sonrası.</summary>
    private const int EnFazlaYil = 20;

    /// <summary>Girdideki rakamlar ("AAYY"), en fazla 4 hane.</summary>
    public static string Rakamlar(string? skt)
    {
        var rakamlar = new string((skt ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
        return rakamlar.Length > 4 ? rakamlar[..4] : rakamlar;
    }

    /// <summary>
    /// "AA/YY" biçimi. 2-9 ile başlayan ay başına 0 alır; 00 ve 12'den büyük ay ile üst sınırı
    /// aşan yıl hanesi kabul edilmez. Ay tamamlanınca '/' eklenir; silerken eklenmez ki '/' silinebilsin.
    /// </summary>
    public static string Bicimle(string? ham, bool siliniyor, DateOnly? bugun = null)
    {
        var r = Rakamlar(ham);
        // A leading digit above 1 can only be a single-digit month, so it gets a 0. Example: "5"
        // becomes "05". "5123" becomes "0512", dropping the last digit to stay at four.
        if (r.Length > 0 && r[0] > '1') r = ("0" + r)[..Math.Min(r.Length + 1, 4)];
        // Months 00 and above 12 keep only the first digit. Example: "13" becomes "1".
        if (r.Length >= 2 && int.Parse(r[..2]) is 0 or > 12) r = r[..1];
        // Only the last year digit is removed. With bugun in 2025 the limit is 2045, so "1246"
        // becomes "124".
        if (r.Length == 4 && 2000 + int.Parse(r[2..]) > UstSinirYili(bugun)) r = r[..3];
        // While deleting, "12" stays without the '/', so the user can delete past it.
        return r.Length switch
        {
            < 2 => r,
            2 => siliniyor ? r : r + "/",
            _ => r[..2] + "/" + r[2..],
        };
    }

    /// <summary>Girişin altında gösterilen üst sınır ipucu.</summary>
    public static string UstSinirMetni(DateOnly? bugun = null)
        => $"En geç 12/{UstSinirYili(bugun) % 100:00} olabilir.";

    /// <summary>İçinde bulunulan yıl ve ay.</summary>
    public static (int Yil, int Ay) BuAy(DateOnly? bugun = null)
    {
        var gun = bugun ?? DateOnly.FromDateTime(TrZaman.Bugun);
        return (gun.Year, gun.Month);
    }

    private static int UstSinirYili(DateOnly? bugun) => BuAy(bugun).Yil + EnFazlaYil;
}
