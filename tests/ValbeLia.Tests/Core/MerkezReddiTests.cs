/*
 * Checks when MerkezReddi.Mesaj yields a message and how center codes are cleaned, including that
 * EkstreKimligi treats raw and cleaned input alike.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class MerkezReddiTests
{
    [Theory]
    [InlineData(400, "MERKEZ_GECERSIZ", true, true)]
    [InlineData(400, "MERKEZ_GECERSIZ", false, false)]
    [InlineData(500, "MERKEZ_GECERSIZ", true, false)]
    [InlineData(400, "BASKA", true, false)]
    [InlineData(null, null, true, false)]
    public void Mesaj_YalnizSeciliMerkezSunucucaReddedilince(int? http, string? kod, bool merkezSecili, bool mesajVar)
        => Assert.Equal(mesajVar, MerkezReddi.Mesaj(http, kod, merkezSecili) is not null);

    [Theory]
    [InlineData(" M1 ", "M1")]
    [InlineData("  ", null)]
    [InlineData(null, null)]
    public void Temizle_KirpilmisKodBossaNull(string? ham, string? beklenen)
    {
        Assert.Equal(beklenen, MerkezReddi.Temizle(ham));
        // The raw center code and the padded account code must give the same identity as their
        // cleaned forms.
        Assert.Equal(EkstreKimligi.Of("C1", beklenen), EkstreKimligi.Of(" C1 ", ham));
    }
}
