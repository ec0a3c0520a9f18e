using System.Globalization;
using System.Linq;

namespace ValbeLia.Core.Models;

/// <summary>
/// "Ödemelerim" listesindeki tek bir tahsilat satırı. Kartla ödemeyi ya da
/// başka türde bir tahsilat makbuzunu tutar; tür <see cref="Tur"/> ile belirlenir.
/// </summary>
public sealed record KartOdemem(
    MakbuzTuru Tur,
    string Seri,
    int Sira,
    string FormatlanmisTarih,
    string CariKod,
    string BankaAdi,
    decimal Tutar,
    int Taksit,
    string Aciklama,
    int KalemSayisi,
    bool AppMakbuzu,
    string KartSon4)
{
    /// <summary>
    /// Makbuz PDF'inin alınabilirliği sorgulanırken kullanılan tahsilat evrak tipi.
    /// </summary>
    private const int EvrakTipTahsilat = 1;

    /// <summary>Kayıt başına anahtar (Seri-Sıra).</summary>
    public string Anahtar => $"{Seri}-{Sira}";

    /// <summary>
    /// Bu tahsilatın makbuz PDF'i alınabiliyorsa true.
    /// </summary>
    public bool MakbuzVarMi => CariHareket.MakbuzPdfAlinabilirMi(EvrakTipTahsilat, Seri, Sira);

    /// <summary>
    /// İnsan dostu taksit açıklaması: 1 ve altı tek çekimi belirtir,
    /// diğer her şey "N taksit" demektir.
    /// </summary>
    public string TaksitAciklama => Taksit <= 1 ? "Tek çekim" : $"{Taksit} taksit";

    /// <summary>
    /// Yalnızca son 4 hanesi gösterilen kart numarası; son 4 hane bilinmiyorsa
    /// boş dize.
    /// </summary>
    public string MaskeliKart
    {
        get
        {
            var son4 = KartSon4;
            // Returns an empty string when KartSon4 is missing, so AltBilgi drops the card part
            // instead of showing a bare "•••• ".
            return string.IsNullOrEmpty(son4) ? string.Empty : "•••• " + son4;
        }
    }

    /// <summary>
    /// Seri ve Sıra'nın dolu olan parçaları "-" ile birleştirilmiş makbuz No;
    /// Sıra sıfır ya da altındaysa atlanır.
    /// </summary>
    public string MakbuzNo
    {
        get
        {
            // Zero or negative Sira becomes empty and is filtered out below. For example, Seri "A"
            // with Sira 12 gives "A-12", and Seri "A" with Sira 0 gives "A". Invariant culture
            // keeps the number culture-independent.
            var parcalar = new[] { Seri, Sira > 0 ? Sira.ToString(CultureInfo.InvariantCulture) : string.Empty };
            // Blank or whitespace parts are skipped, so when both parts are blank the result is an
            // empty string with no stray "-".
            return string.Join("-", parcalar.Where(s => !string.IsNullOrWhiteSpace(s)));
        }
    }

    /// <summary>
    /// Birden çok kalem varsa kalem sayısı ile türe göre kalem adı;
    /// tek kalemli makbuzda boş dize.
    /// </summary>
    public string KalemNotu =>
        KalemSayisi > 1 ? $"{KalemSayisi} {MakbuzTurleri.KalemAdi(Tur)}" : string.Empty;

    /// <summary>
    /// Açıklama yalnızca en fazla bir kalemli makbuzlarda gösterilir.
    /// </summary>
    public bool AciklamaGosterilsin => KalemSayisi <= 1;

    /// <summary>
    /// Kart için banka · taksit · kart sonu; diğer türlerde makbuz No · kalem notu.
    /// Boş parçalar atlanır.
    /// </summary>
    public string AltBilgi =>
        string.Join(" · ", (Tur == MakbuzTuru.Kart
            ? new[] { BankaAdi, TaksitAciklama, MaskeliKart }
            : new[] { MakbuzNo, KalemNotu })
            .Where(s => !string.IsNullOrWhiteSpace(s)));
}
