namespace ValbeLia.Core.Util;

/// <summary>Kredi kartı numarası biçimleme, marka tespiti ve Luhn sağlama (mod 10) denetimi.</summary>
public static class KartNo
{
  public static string Temiz(string? numara) => new((numara ?? string.Empty).Where(char.IsDigit).ToArray());

  /// <summary>Luhn mod 10: rakamları SAĞDAN başlayarak, her ikinci rakam iki katına alınır (9'u
  /// aşarsa 9 çıkarılır), toplam 10'a tam bölünmelidir.</summary>
  public static bool LuhnGecerli(string? numara)
  {
    var rakamlar = Temiz(numara);
    // Non-digits are stripped first. Lengths outside 13–19 fail before the checksum is computed.
    if (rakamlar.Length is < 13 or > 19) return false;
    var toplam = 0;
    var katla = false;
    // Starts from the rightmost digit, so the check digit itself is never doubled. Example: a
    // doubled 7 gives 14, which counts as 5.
    for (var i = rakamlar.Length - 1; i >= 0; i--)
    {
      var d = rakamlar[i] - '0';
      if (katla)
      {
        d *= 2;
        if (d > 9) d -= 9;
      }
      toplam += d;
      katla = !katla;
    }
    return toplam % 10 == 0;
  }

  // Marka, numaranın başındaki hanelere göre sırayla test edilir:
  //   VISA       : 4*
  //   TROY       : 9*, 65*
  //   AMEX       : 34*, 37*
  //   MASTERCARD : 5*, 22–27, 63, 67–69
  // Diğer önekler için null döner.
  public static string? SemaTespit(string? numara)
  {
    var rakamlar = Temiz(numara);
    if (rakamlar.Length == 0) return null;
    // Null for a single digit. One-digit input can only match the 4, 5 and 9 prefixes below.
    int? ilk2 = rakamlar.Length >= 2 && int.TryParse(rakamlar[..2], out var x) ? x : null;
    if (rakamlar.StartsWith('4')) return "VISA";
    if (rakamlar.StartsWith('9') || rakamlar.StartsWith("65", StringComparison.Ordinal)) return "TROY";
    if (rakamlar.StartsWith("34", StringComparison.Ordinal) || rakamlar.StartsWith("37", StringComparison.Ordinal)) return "AMEX";
    if (rakamlar.StartsWith('5') || (ilk2 is >= 22 and <= 27) || ilk2 is 63 or >= 67 and <= 69) return "MASTERCARD";
    return null;
  }

  /// <summary>Tam kart numarası uzunluğu: Amex için 15, diğerleri için 16.</summary>
  public static int TamUzunluk(string? numara) => SemaTespit(numara) is "AMEX" ? 15 : 16;

  /// <summary>Girişe yazılabilecek en fazla hane: Amex için 15, diğerleri için 19.</summary>
  public static int GirisSiniri(string? numara) => SemaTespit(numara) is "AMEX" ? 15 : 19;

  /// <summary>Luhn geçerliyse true; numara henüz tam uzunluğa ulaşmamışsa null; aksi halde false.</summary>
  public static bool? LuhnDurumu(string? numara)
  {
    var rakamlar = Temiz(numara);
    if (LuhnGecerli(rakamlar)) return true;
    // Partial input gives null until it reaches TamUzunluk digits. A 13–15 digit number that
    // passes Luhn returns true before that. A failing number at full length or longer gives false.
    return rakamlar.Length < TamUzunluk(rakamlar) ? null : false;
  }

  /// <summary>Görsel gruplama (Amex: 4-6-5, diğerleri: 4'erli bloklar).</summary>
  public static string Bicimle(string? numara)
  {
    var rakamlar = Temiz(numara);
    var amex = SemaTespit(rakamlar) is "AMEX";
    var sinir = amex ? 15 : 19;
    // Extra digits are cut: 15 for Amex, 19 otherwise. Example: 16 digits become "4111 1111 1111
    // 1111". A 15-digit Amex splits 4-6-5.
    if (rakamlar.Length > sinir) rakamlar = rakamlar[..sinir];
    int[] boslukKonumlari = amex ? [4, 10] : [4, 8, 12, 16];
    var sb = new System.Text.StringBuilder(rakamlar.Length + boslukKonumlari.Length);
    for (var i = 0; i < rakamlar.Length; i++)
    {
      if (Array.IndexOf(boslukKonumlari, i) >= 0) sb.Append(' ');
      sb.Append(rakamlar[i]);
    }
    return sb.ToString();
  }
}
