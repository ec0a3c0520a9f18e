/*
 * Three members with implicit values. Its default is Sifir, with value zero.
 */
namespace ValbeLia.Core.Models;

public enum BakiyeDurumu
{
    Sifir,
    Borclu,
    Alacakli
}
