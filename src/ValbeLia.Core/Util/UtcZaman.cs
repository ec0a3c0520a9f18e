using System.Globalization;

namespace ValbeLia.Core.Util;

/// <summary>
/// ISO zamanlarını çözer. Ofsetsiz değer UTC kabul edilir, sonuç yerele
/// çevrilir. Boş ya da sözdizimi geçersiz değerde null.
/// </summary>
public static class UtcZaman
{
    /// <summary>
    /// Ofset içeren ya da içermeyen ISO değerlerini kabul eder, sonucu yerele çevirir.
    /// </summary>
    public static DateTimeOffset? Coz(string? iso)
    {
        // Whitespace-only input also gives null.
        if (string.IsNullOrWhiteSpace(iso)) return null;
        // AssumeUniversal reads offset-less text as UTC, and the invariant culture keeps parsing
        // independent of machine settings.
        if (DateTimeOffset.TryParse(iso,
            CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
            out var zaman)) return zaman.ToLocalTime();
        return null;
    }
}
