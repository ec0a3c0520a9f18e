namespace ValbeLia.Core.Util;

/// <summary>Dolgu karakterli maskelerde (TC/telefon/kart/IBAN gibi) metin yeniden biçimlendikten
/// sonra imleci, önceki metinde imlecin önünde kalan anlamlı (dolgu olmayan) hane sayısına göre
/// yeni metindeki karşılık gelen konuma taşır.</summary>
public static class GirdiImleci
{
  public static int Tasi(string? oncekiMetin, int imlec, string? bicimliMetin, char dolgu)
  {
    var onceki = oncekiMetin ?? string.Empty;
    var bicimli = bicimliMetin ?? string.Empty;
    // The caret is clamped into the bounds of the previous text, so an out-of-range caret never
    // throws.
    if (imlec < 0) imlec = 0;
    if (imlec > onceki.Length) imlec = onceki.Length;
    // Yeni metinde öncekinden fazla anlamlı hane varsa imleç sona alınır.
    if (AnlamliSay(bicimli, bicimli.Length, dolgu) > AnlamliSay(onceki, onceki.Length, dolgu)) return bicimli.Length;
    // Only fill characters are skipped; every other character, separators included, counts as
    // significant.
    var anlamli = AnlamliSay(onceki, imlec, dolgu);
    // İmlecin önünde hiç anlamlı hane yoksa hedef en baştır.
    if (anlamli == 0) return 0;
    var sayac = 0;
    for (var i = 0; i < bicimli.Length; i++)
    {
      if (bicimli[i] != dolgu) sayac++;
      // i + 1 puts the caret after the n-th significant character. With '_' as fill, "123" with
      // caret 2 formatted as "12_3" gives 3, before the '3'.
      if (sayac == anlamli) return DolguyuAtla(bicimli, i + 1, dolgu);
    }
    // Reached when the formatted text has fewer significant characters than stood before the
    // caret.
    return bicimli.Length;
  }

  // Hedef konumdan sonra gelen dolgu karakterleri atlanır; imleç bir sonraki anlamlı hanenin önüne gelir.
  private static int DolguyuAtla(string metin, int konum, char dolgu)
  {
    while (konum < metin.Length && metin[konum] == dolgu) konum++;
    return konum;
  }

  private static int AnlamliSay(string metin, int sinir, char dolgu)
  {
    var sayi = 0;
    for (var i = 0; i < Math.Min(sinir, metin.Length); i++) if (metin[i] != dolgu) sayi++;
    return sayi;
  }
}
