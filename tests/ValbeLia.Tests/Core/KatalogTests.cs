/*
 * Checks catalog change detection in KatalogBildirimi, which compares current catalogs with stamps
 * taken from earlier ones, and the size text of a Katalog.
 */
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class KatalogTests
{
    /// <summary>
    /// Uses the id as both identifier and name; only id, version and, via with, BoyutByte matter
    /// below.
    /// </summary>
    private static Katalog K(string id, string versiyon) => new(id, id, "firma", versiyon, "k/" + id + ".pdf", 0, null);

    [Fact]
    public void Ayristir_GorulmemisKimlikYeniSurumuDegisenGuncellenmis()
    {
        var onceki = new[] { K("A", "1"), K("B", "1") };
        var simdiki = new[] { K("A", "1"), K("B", "2"), K("C", "1") };

        // C is neither stamped nor in the known id list, so it is new; B keeps its id with version
        // 2, so it is updated; Toplam 2 is one new plus one updated.
        var v = KatalogBildirimi.Ayristir(simdiki, KatalogBildirimi.Damgalar(onceki), ["A", "B"]);

        Assert.Equal(["C"], v.Yeni);
        Assert.Equal(["B"], v.Guncellenen);
        Assert.Equal(2, v.Toplam);
    }

    [Fact]
    public void BildirimIdleri_DamgasiGorulmemisKataloglar()
    {
        var gorulen = KatalogBildirimi.Damgalar([K("A", "1"), K("B", "1")]);

        var idler = KatalogBildirimi.BildirimIdleri([K("A", "1"), K("B", "2"), K("C", "1")], gorulen);

        // Sorted because the returned order is not asserted; a catalog whose stamp is unchanged
        // yields nothing.
        Assert.Equal(["B", "C"], idler.Order());
        Assert.Empty(KatalogBildirimi.BildirimIdleri([K("A", "1")], gorulen));
    }

    [Theory]
    [InlineData(512, "0,5 KB")]
    [InlineData(1536000, "1,5 MB")]
    [InlineData(5368709120, "5 GB")]
    public void BoyutMetni_KbMbGb(long bayt, string beklenen)
        => Assert.Equal(beklenen, (K("A", "1") with { BoyutByte = bayt }).BoyutMetni);
}
