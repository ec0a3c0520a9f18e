namespace ValbeLia.Core.Util;

/// <summary>"GR" kodlu (120.20.0001 önekli) cariler için kural denetimi.</summary>
public static class GrCari
{
  public const string KodOneki = "120.20.0001";

  /// <summary>
  /// Trimmed, ordinal prefix test; null gives false. Any code starting with the prefix matches,
  /// including longer segments such as "120.20.00012".
  /// </summary>
  public static bool GrKodMu(string? cariKodu) =>
    cariKodu?.Trim().StartsWith(KodOneki, StringComparison.Ordinal) == true;

  /// <summary>Cari GR kodluysa ve masraf merkezi kodu dolu ise true; diğer tüm durumlarda
  /// (GR olmayan, boş veya null cari kodu, boş masraf merkezi) false.</summary>
  public static bool GrBelgeMi(string? cariKodu, string? srmrkKodu) =>
    GrKodMu(cariKodu) && !string.IsNullOrWhiteSpace(srmrkKodu);
}
