using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>KDV özet satırının görünüm katmanı (MVVM) — <see cref="FaturaSatirGorunum"/>
/// ile aynı desen: biçimlendirme <see cref="Bicim"/> üzerinden yapılır.
/// </summary>
public sealed class KdvOzetGorunum(KdvOzetSatiri k)
{
    public string Etiket => k.Etiket;

    /// <summary>
    /// Uses the same currency format as the line amounts.
    /// </summary>
    public string Tutar => Bicim.Tl(k.Tutar);
}
