/*
 * Checks Turkish search in TurkceArama: Turkish-aware lowering with diacritics removed, splitting
 * a query into words, and matching every word against a normalized index.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class TurkceAramaTests
{
    [Theory]
    [InlineData("İSTANBUL Çğüşöı", "istanbul cgusoi")]
    [InlineData("IĞDIR", "igdir")]
    [InlineData("Âlâ Şişe", "ala sise")]
    [InlineData(null, "")]
    public void Normalize_TurkceKucultupAksanlariAtar(string? metin, string beklenen)
        => Assert.Equal(beklenen, TurkceArama.Normalize(metin));

    [Theory]
    [InlineData("  Şişe   KAPAK ", new[] { "sise", "kapak" })]
    [InlineData("   ", new string[0])]
    [InlineData(null, new string[0])]
    public void Parcala_NormalizeEdipBosluktanBoler(string? arama, string[] beklenen)
        => Assert.Equal(beklenen, TurkceArama.Parcala(arama));

    [Theory]
    [InlineData("sise kapag", true)]
    [InlineData("ŞİŞE 33", true)]
    [InlineData("sise vida", false)]
    [InlineData("", true)]
    public void IcerirHepsi_HerParcaIndekstenGecmeli(string arama, bool beklenen)
    {
        var indeks = TurkceArama.Normalize("Şişe Kapağı 33cl");

        Assert.Equal(beklenen, TurkceArama.IcerirHepsi(indeks, TurkceArama.Parcala(arama)));
    }
}
