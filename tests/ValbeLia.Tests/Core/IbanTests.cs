/*
 * Checks the Iban helpers: digit extraction, display grouping and the 24-digit mod-97 validity
 * check.
 */
using ValbeLia.Core.Util;

namespace ValbeLia.Tests.Core;

public class IbanTests
{
    /// <summary>
    /// The second case has 26 digits after the prefix, so the trailing 99 is cut to keep 24;
    /// letters and dashes are dropped.
    /// </summary>
    [Theory]
    [InlineData(" tr 12-34ab56 ", "123456")]
    [InlineData("TR33 0006 1005 1978 6457 8413 26 99", "330006100519786457841326")]
    [InlineData(null, "")]
    public void HaneleriAyikla_TrOnekiniAtarYalnizRakamlariEnFazla24Tutar(string? girdi, string beklenen)
        => Assert.Equal(beklenen, Iban.HaneleriAyikla(girdi));

    [Theory]
    [InlineData("tr330006100519786457841326", "TR33 0006 1005 1978 6457 8413 26")]
    [InlineData("3300", "TR33 00")]
    [InlineData("  ", "")]
    public void Bicimle_TrOnekiVeDortluGruplar(string girdi, string beklenen)
        => Assert.Equal(beklenen, Iban.Bicimle(girdi));

    [Theory]
    [InlineData("330006100519786457841326", true)]
    [InlineData("330006100519786457841327", false)]
    [InlineData("33000610051978645784132", false)]
    [InlineData(null, false)]
    public void GecerliMi_24HaneVeMod97(string? haneler, bool beklenen)
        => Assert.Equal(beklenen, Iban.GecerliMi(haneler));
}
