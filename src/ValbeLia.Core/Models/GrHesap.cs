namespace ValbeLia.Core.Models;

/// <summary>
/// Bir cariye bağlı tek bir muhasebe merkezi hattı: GR cari kodu,
/// merkez kodu, gösterim adı ve borç/alacak/bakiye değerleri.
/// </summary>
public sealed record GrHesap(
    string GrCariKod,
    string SrmrkKodu,
    string GosterimAdi,
    decimal Borc,
    decimal Alacak,
    decimal Bakiye)
{
    public BakiyeDurumu Durum => Bakiye.Durum();

    /// <summary>
    /// The sign is dropped here and the direction comes from Durum, so -250 and 250 both show 250.
    /// </summary>
    public decimal GosterilenTutar => Math.Abs(Bakiye);
}
