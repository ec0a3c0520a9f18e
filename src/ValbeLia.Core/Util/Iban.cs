namespace ValbeLia.Core.Util;

/// <summary>TR IBAN: "TR" önekinden sonra 24 hane; gösterimde 4 karakterde bir boşlukla bölünür.
/// Geçerlilik ISO 13616 / ISO 7064 Mod 97-10 ile denetlenir.</summary>
public static class Iban
{
  public const int Hane = 24;
  public const string Ipucu = "TR12 3456 7890 1234 5678 9012 34";

  /// <summary>Baştaki "TR" önekini atar ve girdideki rakamlardan en fazla 24 tanesini döndürür.</summary>
  public static string HaneleriAyikla(string? girdi)
  {
    var temiz = (girdi ?? string.Empty).Trim();
    // Only one leading "TR" is removed, in either case; letters elsewhere are simply dropped.
    if (temiz.StartsWith("TR", StringComparison.OrdinalIgnoreCase)) temiz = temiz[2..];
    var hane = new System.Text.StringBuilder(Hane);
    foreach (var c in temiz)
    {
      if (char.IsAsciiDigit(c))
      {
        hane.Append(c);
        // Digits beyond 24 are discarded, not rejected.
        if (hane.Length == Hane) break;
      }
    }
    return hane.ToString();
  }

  /// <summary>Doğrulamadan ÖNCE de gösterilebilen, "TR + 4'erli gruplanmış" salt biçim.
  /// (Yalnız ekranda gösterim için biçim; saklanan değer yine boşluksuz HaneleriAyikla ile alınır.)</summary>
  public static string Bicimle(string? girdiVeyaHaneler)
  {
    var hane = HaneleriAyikla(girdiVeyaHaneler);
    if (hane.Length == 0) return string.Empty;
    var tam = "TR" + hane;
    var sb = new System.Text.StringBuilder(tam.Length + tam.Length / 4);
    for (var i = 0; i < tam.Length; i++)
    {
      // A space comes before every fourth character, counting "TR". Twenty-four digits give 26
      // characters: six groups of four and a final pair, as in Ipucu.
      if (i > 0 && i % 4 == 0) sb.Append(' ');
      sb.Append(tam[i]);
    }
    return sb.ToString();
  }

  /// <summary>Mod 97-10 (ISO 7064): kontrol basamakları ve ülke kodu sona alınır, harfler sayıya dönüştürülür
  /// (A=10 ... Z=35) ve elde edilen sayının 97'ye göre kalanı 1 olmalıdır. 24 hane dışı uzunluk
  /// (henüz tam doldurulmamış giriş dahil) geçersiz sayılır.</summary>
  public static bool GecerliMi(string? haneler)
  {
    var temiz = haneler ?? string.Empty;
    if (temiz.Length != Hane) return false;
    // The first two digits are the check digits; the order becomes BBAN, "TR", check digits.
    var donusen = temiz.Substring(2) + "TR" + temiz.Substring(0, 2);
    var kalan = 0;
    foreach (var c in donusen)
    {
      if (char.IsAsciiDigit(c))
        kalan = (kalan * 10 + (c - '0')) % 97;
      else
        kalan = (kalan * 100 + (c - 'A' + 10)) % 97; // A-Z → 10-35
    }
    return kalan == 1;
  }
}
