namespace ValbeLia.Core.Models;

/// <summary>
/// Bir sepet satırı isteği: hangi stok kartı ve isteğe bağlı olarak kaç adet.
/// </summary>
public sealed record SepetIstegi(string StokKod, decimal? Miktar = null);
