using System.Collections.Generic;

namespace ValbeLia.Core.Models;

/// <summary>
/// Ürün kataloğu — tüm ürünler ve katalog sürümü.
/// </summary>
/// <param name="Surum">Katalogun sürüm anahtarı.</param>
/// <param name="Urunler">Ürünlerin salt okunur listesi.</param>
public sealed record UrunKatalogu(
    string? Surum,
    IReadOnlyList<Urun> Urunler);
