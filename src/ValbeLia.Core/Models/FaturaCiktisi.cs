/*
 * Three members with implicit values. default(FaturaCiktisi) is Yok, with value zero.
 */
namespace ValbeLia.Core.Models;

public enum FaturaCiktisi
{
    Yok,
    KendiPdf,
    Orijinal,
}
