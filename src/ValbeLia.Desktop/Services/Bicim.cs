using System;
using System.Globalization;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

/// <summary>Tahtada aynı biçimlemeyi ≥4 ViewModel'de tutmak drift'in a gözü — hepsi buradan.</summary>
public static class Bicim
{
    /// <summary>
    /// Shared Core culture: Tl(1234.5m) gives "₺1.234,50".
    /// </summary>
    public static readonly CultureInfo Tr = Bicimler.Tr;

    /// <summary>Örnek: <c>₺1.234,50</c></summary>
    public static string Tl(decimal tutar) => "₺" + tutar.ToString("#,##0.00", Tr);

    /// <summary>Örnek: <c>₺1.234</c></summary>
    public static string TlKurussuz(decimal tutar) => "₺" + tutar.ToString("#,##0", Tr);

    /// <summary>Para simgesi olmadan tutar. Örnek: <c>1.234,50</c></summary>
    public static string Tutar(decimal tutar) => tutar.ToString("#,##0.00", Tr);

    /// <summary>Örnek: <c>1.234,5</c> — miktarlar (adet/kg) için.</summary>
    public static string Miktar(decimal miktar) => miktar.ToString("#,##0.##", Tr);

    /// <summary>Örnek: <c>21.05.2026</c></summary>
    public static string Tarih(DateTime? tarih)
        => tarih?.ToString("dd.MM.yyyy", Tr) ?? string.Empty;

    /// <summary>Zaman, taşıdığı saat diliminde gösterilir; yerel tarihe göre bugünse yalnız saat,
    /// değilse gün.ay ile birlikte.</summary>
    public static string KisaZaman(DateTimeOffset? an)
    {
        // Null gives an empty string, as in Tarih.
        if (an is not { } t) return string.Empty;
        // Only the today check uses the machine's local calendar; the text is still formatted in
        // t's own offset, so near midnight the date shown may differ from the date that was
        // compared.
        var yerel = t.LocalDateTime;
        return yerel.Date == DateTime.Today
            ? t.ToString("HH:mm", Tr)
            : t.ToString("dd.MM HH:mm", Tr);
    }
}
