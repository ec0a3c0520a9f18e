/*
 * An immutable record for one order line that has not been fully delivered. The constructor stores
 * each value and builds the search text once, through AramaIndeksiKur and ParcaEkle, which pass
 * each part through TurkceArama.Normalize. The key, display, delivery-ratio and discount
 * properties are recomputed from the stored values on every read. Deconstruct returns the values
 * in the same order as the constructor parameters.
 */
using System.Globalization;

using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Bekleyen; yani henüz tam teslim edilmemiş sipariş satırı.
/// </summary>
public sealed record BekleyenSiparis
{
public BekleyenSiparis(string Seri, int Sira, int SatirNo, DateTime? Tarih, string BelgeNo,
                       string CariKodu, string CariUnvan, string StokKodu, string StokIsim,
                       string BirimAdi, decimal Miktar, decimal TeslimMiktar, decimal AcikMiktar,
                       decimal BirimFiyat, decimal KdvOrani, decimal AcikTutar,
                       Guid? Uid = null)
    {
        this.Seri = Seri; this.Sira = Sira; this.SatirNo = SatirNo; this.Tarih = Tarih; this.BelgeNo = BelgeNo;
        this.CariKodu = CariKodu; this.CariUnvan = CariUnvan;
        this.StokKodu = StokKodu; this.StokIsim = StokIsim; this.BirimAdi = BirimAdi;
        this.Miktar = Miktar; this.TeslimMiktar = TeslimMiktar; this.AcikMiktar = AcikMiktar;
        this.BirimFiyat = BirimFiyat; this.KdvOrani = KdvOrani; this.AcikTutar = AcikTutar;
        this.Uid = Uid;
        // The index is built only here. A with-expression copies the existing AramaIndeksi and
        // does not rebuild it, even if it changes Seri, StokIsim or the other indexed values.
        AramaIndeksi = AramaIndeksiKur(Seri, Sira, BelgeNo, StokKodu, StokIsim, CariUnvan, CariKodu);
    }

    public string Seri { get; init; }
    public int Sira { get; init; }
    public int SatirNo { get; init; }
    public DateTime? Tarih { get; init; }
    public string BelgeNo { get; init; }
    public string CariKodu { get; init; }
    public string CariUnvan { get; init; }

    public string StokKodu { get; init; }

    public string StokIsim { get; init; }

    public string BirimAdi { get; init; }
    public decimal Miktar { get; init; }
    public decimal TeslimMiktar { get; init; }
    public decimal AcikMiktar { get; init; }
    public decimal BirimFiyat { get; init; }
    public decimal KdvOrani { get; init; }

    /// <summary>KDV dahil kalan tutar.</summary>
    public decimal AcikTutar { get; init; }

    public Guid? Uid { get; init; }

    /// <summary><c>{Seri}|{Sira}|{SatirNo}</c> biçiminde eşleme anahtarı.</summary>
    public string Anahtar => $"{Seri}|{Sira}|{SatirNo}";

    /// <summary>Listede gösterilen belge kısmı; <c>BelgeNo</c> boşsa <c>{Seri}-{Sira}</c>, seri de boşsa yalnızca sıra.</summary>
    public string BelgeGosterimi => string.IsNullOrWhiteSpace(BelgeNo)
        ? (string.IsNullOrWhiteSpace(Seri)
            ? Sira.ToString(System.Globalization.CultureInfo.InvariantCulture)
            : $"{Seri}-{Sira}")
        : BelgeNo;

    /// <summary>Teslim edilen miktarın sipariş miktarına oranı &lsqb;0..1&rsqb;.</summary>
    public double TeslimOrani =>
        Miktar > 0 ? Math.Clamp((double)(TeslimMiktar / Miktar), 0, 1) : 0;

    /// <summary>Arama metni (<see cref="Util.TurkceArama"/>): belge gösterimi, sıra, stok kodu, stok ismi, cari unvan ve cari kodu.</summary>
    public string AramaIndeksi { get; }

    private static string AramaIndeksiKur(string seri, int sira, string belgeNo, string stokKodu, string stokIsim, string cariUnvan, string cariKodu)
    {
        // This repeats the BelgeGosterimi rule, so change both together. For example, a blank
        // BelgeNo with Seri "A" and Sira 12 gives "A-12", and a blank Seri as well gives "12".
        string belgeGosterimi = !string.IsNullOrWhiteSpace(belgeNo)
            ? belgeNo
            : (string.IsNullOrWhiteSpace(seri) ? sira.ToString(CultureInfo.InvariantCulture) : $"{seri}-{sira}");
        var sb = new System.Text.StringBuilder();
        sb.Append(TurkceArama.Normalize(belgeGosterimi));
        // The order number is always appended without normalization. A search on the bare number
        // therefore matches even when the display text is a BelgeNo.
        sb.Append(' ').Append(sira.ToString(CultureInfo.InvariantCulture));
        ParcaEkle(sb, stokKodu);
        ParcaEkle(sb, stokIsim);
        ParcaEkle(sb, cariUnvan);
        ParcaEkle(sb, cariKodu);
        return sb.ToString();
    }

    internal static void ParcaEkle(System.Text.StringBuilder sb, string parca)
    {
        // Blank or null parts are skipped, so no extra separator spaces appear between the
        // remaining parts.
        if (string.IsNullOrWhiteSpace(parca)) return;
        sb.Append(' ').Append(TurkceArama.Normalize(parca));
    }

    /// <summary>
    /// Brüt fiyat (<see cref="BirimFiyat"/> × <see cref="AcikMiktar"/>) ile KDV hariç açık tutar arasındaki
    /// indirim yüzdesi; %0.05 ve altındaki farklar gösterilmez.
    /// </summary>
    public string EfektifIskontoGosterimi
    {
        get
        {
            decimal brutToplam = BirimFiyat * AcikMiktar;
            // A zero or negative gross total returns an empty string. This also prevents the later
            // division by brutToplam from dividing by zero.
            if (brutToplam <= 0) return string.Empty;

            // KDV'yi ayır (ör. %18: KDV hariç = KDV dahil / 1.18).
            decimal kdvBolen = 1 + KdvOrani / 100m;
            // The divisor is zero or negative only when KdvOrani is -100 or lower. Such a rate
            // would make the division meaningless.
            if (kdvBolen <= 0) return string.Empty;

            decimal kdvHaricTutar = AcikTutar / kdvBolen;
            // For example, BirimFiyat 10 and AcikMiktar 5 give a gross of 50. A KdvOrani of 20
            // gives a divisor of 1.2, so an AcikTutar of 54 becomes 45 before tax. The result is
            // (1 - 45/50) × 100 = 10, which is shown as "%10".
            decimal indirimYuzde  = (1 - kdvHaricTutar / brutToplam) * 100m;

            // When the amount before tax is higher than the gross total, the value is negative.
            // Negative values and values of 0.05 or less all give an empty string.
            return indirimYuzde > 0.05m
                ? "%" + indirimYuzde.ToString("0.#", Bicimler.Tr)
                : string.Empty;
        }
    }

    /// <summary>
    /// The out parameters follow the constructor order, so positional deconstruction lines up with
    /// construction. The derived AramaIndeksi is not part of the output.
    /// </summary>
    public void Deconstruct(out string Seri, out int Sira, out int SatirNo, out DateTime? Tarih,
                            out string BelgeNo, out string CariKodu, out string CariUnvan,
                            out string StokKodu, out string StokIsim, out string BirimAdi,
                            out decimal Miktar, out decimal TeslimMiktar, out decimal AcikMiktar,
                            out decimal BirimFiyat, out decimal KdvOrani, out decimal AcikTutar,
                            out Guid? Uid)
    {
        Seri = this.Seri; Sira = this.Sira; SatirNo = this.SatirNo; Tarih = this.Tarih;
        BelgeNo = this.BelgeNo; CariKodu = this.CariKodu; CariUnvan = this.CariUnvan;
        StokKodu = this.StokKodu; StokIsim = this.StokIsim; BirimAdi = this.BirimAdi;
        Miktar = this.Miktar; TeslimMiktar = this.TeslimMiktar; AcikMiktar = this.AcikMiktar;
        BirimFiyat = this.BirimFiyat; KdvOrani = this.KdvOrani; AcikTutar = this.AcikTutar;
        Uid = this.Uid;
    }
}
