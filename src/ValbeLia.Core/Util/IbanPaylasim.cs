/*
 * Builds plain share texts for bank accounts, either one account as stacked lines or several as
 * "bank: IBAN" lines, always separated by '\n'.
 */
namespace ValbeLia.Core.Util;

public static class IbanPaylasim
{
  public static string Metin(string? firmaAdi, string? banka, string? iban)
  {
    var parcalar = new List<string>(capacity: 3);
    if (!string.IsNullOrWhiteSpace(firmaAdi)) parcalar.Add(firmaAdi.Trim());
    if (!string.IsNullOrWhiteSpace(banka)) parcalar.Add(banka.Trim());
    // The IBAN line is added even when empty, unlike the optional firm and bank lines.
    parcalar.Add((iban ?? string.Empty).Trim());
    return string.Join('\n', parcalar);
  }

  public static string TopluMetin(string? firmaAdi, IEnumerable<(string Banka, string Iban)> satirlar)
  {
    var tumu = string.Join('\n', satirlar.Select(s => $"{s.Banka}: {s.Iban}"));
    // A blank line separates the firm heading from the list; rows are not trimmed.
    return string.IsNullOrWhiteSpace(firmaAdi) ? tumu : $"{firmaAdi.Trim()}\n\n{tumu}";
  }
}
