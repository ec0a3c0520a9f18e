/*
 * Holds an invoice's lines and totals. Hesapla fills any missing total from the lines and turns
 * blank account fields into null. Display amounts are worked out in whole kuruş, with each total
 * rounded to hundredths away from zero. The VAT base is the grand total minus VAT, and a discount
 * is shown only when gross exceeds that base by at least one kuruş. The VAT summary groups lines
 * by rate and gives the rounding remainder to the largest group, so the rows add up to the total
 * VAT.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

public sealed record FaturaKalemleri(
    int SatirSayisi,
    decimal BrutToplam,
    decimal ToplamKdv,
    decimal GenelToplam,
    IReadOnlyList<FaturaSatir> Satirlar,
    bool OrijinalVar = false,
    bool KendiPdfVar = true,
    string? CariKodu = null,
    string? CariUnvan = null,
    string? SrmrkKodu = null,
    string? SrmrkIsim = null)
{
    /// <summary>
    /// Explicit arguments win. Null totals are summed from the lines, so an empty list gives a
    /// count of 0 and zero totals.
    /// </summary>
    public static FaturaKalemleri Hesapla(
        int? satirSayisi,
        decimal? brutToplam,
        decimal? toplamKdv,
        decimal? genelToplam,
        IReadOnlyList<FaturaSatir> satirlar,
        bool? orijinalVar = null,
        bool? kendiPdfVar = null,
        string? cariKodu = null,
        string? cariUnvan = null,
        string? srmrkKodu = null,
        string? srmrkIsim = null) => new(
        satirSayisi ?? satirlar.Count,
        brutToplam ?? satirlar.Sum(s => s.BrutTutar),
        toplamKdv ?? satirlar.Sum(s => s.KdvTutar),
        genelToplam ?? satirlar.Sum(s => s.GenelTutar),
        satirlar,
        orijinalVar ?? false,
        kendiPdfVar ?? true,
        Kirpilmis(cariKodu),
        Kirpilmis(cariUnvan),
        Kirpilmis(srmrkKodu),
        Kirpilmis(srmrkIsim));

    private static string? Kirpilmis(string? ham) =>
        string.IsNullOrWhiteSpace(ham) ? null : ham.Trim();

    public bool GrMu => GrCari.GrBelgeMi(CariKodu, SrmrkKodu);

    /// <summary>
    /// For GR documents the sub-account name is used, falling back to the account title. A
    /// whitespace-only result becomes null.
    /// </summary>
    public string? CariGosterimAdi =>
        (GrMu ? SrmrkIsim ?? CariUnvan : CariUnvan)?.Trim() is { Length: > 0 } goster ? goster : null;

    /// <summary>
    /// When both flags are set, Orijinal takes precedence over KendiPdf.
    /// </summary>
    public FaturaCiktisi CiktiTuru =>
        OrijinalVar ? FaturaCiktisi.Orijinal
        : KendiPdfVar ? FaturaCiktisi.KendiPdf
        : FaturaCiktisi.Yok;

    /// <summary>
    /// For example, 12.345 becomes 1234.5, which rounds to 1235 kuruş.
    /// </summary>
    private static long Kurus(decimal tutar) =>
        (long)decimal.Round(tutar * 100m, MidpointRounding.AwayFromZero);

    private long GenelKurus => Kurus(GenelToplam);
    private long KdvKurus => Kurus(ToplamKdv);
    private long MatrahKurus => GenelKurus - KdvKurus;
    private long BrutKurus => Kurus(BrutToplam);

    /// <summary>
    /// With a grand total of 118.00 and VAT of 18.00, the base is 100.00. A gross of 100.00 then
    /// means no discount, while a gross of 110.00 gives a 10.00 discount.
    /// </summary>
    public bool GercekIskontoVar => BrutKurus - MatrahKurus >= 1;

    /// <summary>
    /// Without a real discount the subtotal equals the base, so IskontoToplam is zero rather than
    /// negative.
    /// </summary>
    private long AraToplamKurus => GercekIskontoVar ? BrutKurus : MatrahKurus;

    public decimal AraToplam => AraToplamKurus / 100m;
    public decimal KdvMatrahi => MatrahKurus / 100m;
    public decimal IskontoToplam => (AraToplamKurus - MatrahKurus) / 100m;
    public decimal ToplamKdvGosterim => KdvKurus / 100m;
    public decimal GenelToplamGosterim => GenelKurus / 100m;

    public IReadOnlyList<KdvOzetSatiri> KdvOzetSatirlari
    {
        get
        {
            var gruplar = (from s in Satirlar
                           group s by s.KdvOrani into g
                           let krs = Kurus(g.Sum(s => s.KdvTutar))
                           orderby g.Key
                           select (Oran: g.Key, Kurus: krs)).ToList();

            List<(string Etiket, long Kurus)> ham;
            if (gruplar.Count == 0)
            {
                ham = [("KDV", KdvKurus)];
            }
            else if (gruplar.Count == 1)
            {
                ham = [("KDV %" + OranMetni(gruplar[0].Oran), KdvKurus)];
            }
            else
            {
                var enBuyuk = 0;
                for (var k = 1; k < gruplar.Count; k++)
                {
                    if (gruplar[k].Kurus > gruplar[enBuyuk].Kurus)
                    {
                        enBuyuk = k;
                    }
                }

                // The remainder comes from rounding each rate's VAT separately. If the total is
                // 1800 kuruş but the groups sum to 1799, the 1 is added to the largest group,
                // which is the first one on ties.
                var artik = KdvKurus - gruplar.Sum(g => g.Kurus);
                ham = (from g in gruplar.Select((g, sira) => (g.Oran, g.Kurus, Sira: sira))
                       select ("KDV %" + OranMetni(g.Oran),
                               g.Sira == enBuyuk ? g.Kurus + artik : g.Kurus)).ToList();
            }

            // Rows with a zero amount are dropped, so an invoice without VAT gets an empty list.
            return
            [
                .. from h in ham
                   where h.Kurus != 0
                   select new KdvOzetSatiri(h.Etiket, h.Kurus / 100m)
            ];
        }
    }

    internal static string OranMetni(decimal oran) =>
        oran.ToString("0.##", Bicimler.Tr);

    public bool ToplamGosterilsin => Satirlar.Count > 0 || GenelToplam != 0m;
}
