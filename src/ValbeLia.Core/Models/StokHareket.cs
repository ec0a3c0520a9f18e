using System.Globalization;
using System.Text;
using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Cari → stok hareket satırı (alım / iade).
/// </summary>
/// <remarks>
/// `IadeMi` = ham iade flag'i. `AlimMi` yalnız bu flag'e dayanır.
/// <c>NetMiktar</c> = AlimMi ? Miktar : -Miktar (hesap için).
/// </remarks>
public sealed record StokHareket(
    string Guid,
    string StokKod,
    string StokIsim,
    DateTime? Tarih,
    int EvrakTip,
    int Tip,
    bool IadeMi,
    string Seri,
    int Sira,
    string? BelgeNo,
    string? Aciklama,
    decimal Miktar,
    string Birim,
    decimal Tutar,
    decimal BirimFiyat,
    decimal Iskonto1Oran,
    decimal Iskonto2Oran,
    decimal Iskonto3Oran,
    decimal GenelTutar,
    string? KaynakSiparisUid)
{
    /// <summary>Alım mı? Yalnız <see cref="IadeMi"/> flag'ine dayanır.</summary>
    public bool AlimMi => !IadeMi;

    /// <summary>Hareket türü etiketi ("Alım" / "İade").</summary>
    public string HareketTipiAciklama => AlimMi ? "Alım" : "İade";

    /// <summary>Evrak numarası — Seri+Sira birleşimi (boşsa boş).</summary>
    public string EvrakNo
    {
        get
        {
            var seri = Seri?.Trim() ?? "";
            // The series is used only when Sira is positive. A series with Sira 0 gives an empty
            // string. Example: "A" and 15 give "A-15".
            if (seri.Length > 0 && Sira > 0) return $"{seri}-{Sira}";
            if (Sira > 0) return Sira.ToString(CultureInfo.InvariantCulture);
            return string.Empty;
        }
    }

    /// <summary>İadeyse negatif, alışsa pozitif miktar (hesaplama için).</summary>
    public decimal NetMiktar => AlimMi ? Miktar : -Miktar;

    /// <summary>İndirim etiketi (boş, "+%5", "+%5 +%3"...).</summary>
    public string IskontoGosterimi
    {
        get
        {
            var sb = new StringBuilder();
            foreach (var oran in new[] { Iskonto1Oran, Iskonto2Oran, Iskonto3Oran })
            {
                // Zero or negative rates are skipped. Each kept rate is prefixed with " +%", so a
                // non-empty result starts with a space. Example: 5 and 3 give " +%5 +%3".
                if (oran <= 0m) continue;
                sb.Append(" +%").Append(oran.ToString("0.##", Bicimler.Tr));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Built once from the constructor values. A with-expression copies this value rather than
    /// rebuilding it.
    /// </summary>
    public string AramaIndeksi { get; } = AramaIndeksiKur(StokKod, StokIsim, Seri, Sira, BelgeNo, Aciklama);

    private static string AramaIndeksiKur(string stokKod, string stokIsim, string seri, int sira, string? belgeNo, string? aciklama)
    {
        var sb = new StringBuilder();
        ParcaEkle(sb, stokKod);
        ParcaEkle(sb, stokIsim);
        ParcaEkle(sb, seri);
        // Sira 0 or below is left out, matching EvrakNo.
        if (sira > 0) ParcaEkle(sb, sira.ToString(CultureInfo.InvariantCulture));
        ParcaEkle(sb, belgeNo);
        ParcaEkle(sb, aciklama);
        return sb.ToString();
    }

    internal static void ParcaEkle(StringBuilder sb, string? parca)
    {
        if (string.IsNullOrWhiteSpace(parca)) return;
        // Parts are joined by single spaces, with no leading space. Blank parts add nothing.
        if (sb.Length > 0) sb.Append(' ');
        sb.Append(TurkceArama.Normalize(parca));
    }
}
