/*
 * Checks which view flags ListeDurumu derives from its loading state, error text, HTTP code and
 * raw versus visible record counts.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class ListeDurumuTests
{
    /// <summary>
    /// Collects the names of the true flags in a fixed order, so each case compares one
    /// comma-separated string.
    /// </summary>
    private static string Bayraklar(ListeDurumu d) => string.Join(",", new (bool Var, string Ad)[]
    {
        (d.ModulHazirDegil, nameof(d.ModulHazirDegil)),
        (d.GercekHataVar, nameof(d.GercekHataVar)),
        (d.BayatVeriVar, nameof(d.BayatVeriVar)),
        (d.HicKayitYok, nameof(d.HicKayitYok)),
        (d.AramaSonucsuz, nameof(d.AramaSonucsuz)),
        (d.ListeVar, nameof(d.ListeVar)),
        (d.AramaKutusuVar, nameof(d.AramaKutusuVar)),
        (d.ArkaPlanYenileme, nameof(d.ArkaPlanYenileme)),
    }.Where(b => b.Var).Select(b => b.Ad));

    [Theory]
    [InlineData(true, false, null, null, 0, 0, "")]
    [InlineData(false, true, null, null, 0, 0, "HicKayitYok")]
    [InlineData(false, true, "x", 404, 0, 0, "ModulHazirDegil")]
    [InlineData(false, false, "x", 500, 0, 0, "GercekHataVar")]
    [InlineData(false, true, "x", 403, 5, 5, "BayatVeriVar,ListeVar,AramaKutusuVar")]
    [InlineData(false, true, null, null, 5, 0, "AramaSonucsuz,AramaKutusuVar")]
    [InlineData(true, true, null, null, 5, 5, "ListeVar,AramaKutusuVar,ArkaPlanYenileme")]
    public void Durumlar_YuklemeHataVeSayilardan(bool yukleniyor, bool yuklendi, string? hata, int? kod,
        int ham, int gorunen, string beklenen)
        => Assert.Equal(beklenen, Bayraklar(new ListeDurumu(yukleniyor, yuklendi, hata, kod, ham, gorunen)));
}
