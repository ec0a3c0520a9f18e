namespace ValbeLia.Core.Util;

/// <summary>Türkiye saati (UTC+3; 2016'dan beri yaz saati yok) — cihazın saat diliminden bağımsız.</summary>
public static class TrZaman
{
    private static readonly TimeSpan Fark = TimeSpan.FromHours(3);

    /// <summary>Şu anki Türkiye saati.</summary>
    public static DateTime Simdi => DateTime.SpecifyKind(DateTime.UtcNow + Fark, DateTimeKind.Unspecified);

    /// <summary>Türkiye'de bugünün tarihi (saat 00:00).</summary>
    public static DateTime Bugun => Simdi.Date;
}
