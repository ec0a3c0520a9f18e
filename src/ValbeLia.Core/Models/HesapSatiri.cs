using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Seçim listesinde gösterilen tek hesap kimliği: bir müşteri cari veya bir GR
/// muhasebe merkezi hattı. Arama metni, seçim anahtarı ve ödeme cari kodu
/// burada birlikte hesaplanır; ekran kaynaklarını bağdaşık tutar.
/// </summary>
public sealed record HesapSatiri
{
    /// <summary>
    /// Private, so instances come only from the Of overloads, which keep Cari/Gr, GrMi and the
    /// codes consistent.
    /// </summary>
    private HesapSatiri()
    {
    }

    public MusteriCari? Cari { get; private init; }
    public GrHesap? Gr { get; private init; }

    /// <summary>Seçim kutusunun SelectedItem eşleşmesi için kararlı anahtar.</summary>
    public required string Anahtar { get; init; }

    /// <summary>Hat için gösterim adı, cari için cari kodu.</summary>
    public required string Baslik { get; init; }

    /// <summary>Cari unvanı veya GR cari kodu.</summary>
    public required string AltBaslik { get; init; }

    public required decimal Bakiye { get; init; }
    public BakiyeDurumu Durum => Bakiye.Durum();
    public decimal GosterilenTutar => Math.Abs(Bakiye);

    public required bool GrMi { get; init; }

    /// <summary>Ekstrenin kimi gösterdiği: hatlar için hat adı, cariler için unvan.</summary>
    public string EkstreBasligi => GrMi ? Baslik : AltBaslik;

    /// <summary>
    /// Ödeme belgesine yazılacak cari kimliği: müşteri için cari kodu,
    /// GR hattı için GR cari kodu.
    /// </summary>
    public required string OdemeKodu { get; init; }
    public string? MerkezKodu => Gr?.SrmrkKodu;

    /// <summary>
    /// The "cari|" and "gr|" prefixes stop a cari code from matching a GR key with the same text.
    /// </summary>
    public static HesapSatiri Of(MusteriCari cari) => new()
    {
        Cari = cari,
        Anahtar = "cari|" + cari.Kod,
        Baslik = cari.Kod,
        AltBaslik = cari.Unvan,
        Bakiye = cari.EtkinBakiye,
        GrMi = false,
        OdemeKodu = cari.Kod
    };

    /// <summary>
    /// The GR key includes the center code, so one GR cari code with several centers yields
    /// distinct keys.
    /// </summary>
    public static HesapSatiri Of(GrHesap hesap) => new()
    {
        Gr = hesap,
        Anahtar = "gr|" + hesap.GrCariKod + "|" + hesap.SrmrkKodu,
        Baslik = hesap.GosterimAdi,
        AltBaslik = hesap.GrCariKod,
        Bakiye = hesap.Bakiye,
        GrMi = true,
        OdemeKodu = hesap.GrCariKod
    };

    /// <summary>Cariler ve hatlar kendi içlerinde bakiyeye göre, iki grup ayrı duruyor.</summary>
    public static List<HesapSatiri> Dizi(
        IEnumerable<MusteriCari> cariler,
        IEnumerable<GrHesap> grHesaplar)
    {
        // Ties on balance are ordered by title using Turkish alphabet rules, ignoring case.
        var karsilastirici = StringComparer.Create(Bicimler.Tr, ignoreCase: true);

        IOrderedEnumerable<HesapSatiri> Sirala(IEnumerable<HesapSatiri> kaynak) =>
            kaynak.OrderByDescending(x => x.Bakiye)
                .ThenBy(x => x.Baslik, karsilastirici);

        var liste = new List<HesapSatiri>();
        // Cariler always come before GR lines. Each group is sorted on its own, highest balance
        // first.
        liste.AddRange(Sirala(cariler.Select(Of)));
        liste.AddRange(Sirala(grHesaplar.Select(Of)));
        return liste;
    }
}
