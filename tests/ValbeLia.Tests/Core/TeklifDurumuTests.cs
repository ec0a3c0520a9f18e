/*
 * Checks that the Cevir extension maps free-form status text to TeklifDurumu values, ignoring
 * case, padding and Turkish letters.
 */
using ValbeLia.Core.Models;

namespace ValbeLia.Tests.Core;

public class TeklifDurumuTests
{
    [Theory]
    [InlineData("bekliyor", TeklifDurumu.Bekliyor)]
    [InlineData("sipariş oldu", TeklifDurumu.SiparisOldu)]
    [InlineData("SİPARİŞE DÖNDÜ", TeklifDurumu.SiparisOldu)]
    [InlineData("siparis", TeklifDurumu.SiparisOldu)]
    [InlineData("Tamamlandı", TeklifDurumu.Tamamlandi)]
    [InlineData(" kapandi ", TeklifDurumu.Kapandi)]
    [InlineData("Kapalı", TeklifDurumu.Kapandi)]
    [InlineData("iptal", TeklifDurumu.Bekliyor)]
    [InlineData(null, TeklifDurumu.Bekliyor)]
    public void Cevir_TurkceHarfVeNoktalamaFarkiniYokSayar(string? ham, TeklifDurumu beklenen)
        => Assert.Equal(beklenen, ham.Cevir());
}
