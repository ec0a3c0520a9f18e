/*
 * Checks that KendiKonum.AdresTekSatir trims each address line, drops blank lines and joins the
 * rest with commas.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class KendiKonumTests
{
    [Theory]
    [InlineData("Cad. 1\r\n Kat 2 \n\nİstanbul", "Cad. 1, Kat 2, İstanbul")]
    [InlineData("Tek satır", "Tek satır")]
    public void AdresTekSatir_SatirlarVirgulleBirlesir(string adres, string beklenen)
        => Assert.Equal(beklenen, new KendiKonum("Depo", adres).AdresTekSatir);
}
