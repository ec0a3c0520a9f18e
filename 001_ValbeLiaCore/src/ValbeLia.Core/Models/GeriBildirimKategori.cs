namespace ValbeLia.Core.Models;

public enum GeriBildirimKategori
{
    Oneri,
    Sikayet,
    Hata,
}
