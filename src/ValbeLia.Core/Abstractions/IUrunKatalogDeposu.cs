/*
 * Synchronous contract to read, write and delete one UrunKatalogu. Oku's result is nullable.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

/// <summary>Ürünlerim yerel deposu.</summary>
public interface IUrunKatalogDeposu
{
    UrunKatalogu? Oku();
    void Yaz(UrunKatalogu katalog);
    void Sil();
}
