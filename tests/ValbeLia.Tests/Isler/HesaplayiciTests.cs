/*
 * Checks the two offline calculators and their persistence. Each test sets values on a view model
 * from one service provider, checks the formatted results, disposes the provider, then resolves a
 * new view model and reads the state back from ISettingsStore. The class shares the portal
 * collection, so state saved by earlier runs is either reset or overwritten first.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Sunucusuz hesaplayıcılar: Valörmatik ve İskonto; durumları ayar deposunda (ISettingsStore) kalır.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class HesaplayiciTests(PortalOrtami ortam)
{
    [Fact]
    public void Valormatik_OrtalamaVadeHesaplanir_SatirlarSonrakiAcilistaDurur()
    {
        var bugun = DateTime.Today;
        using (var sp = ortam.Servisler())
        {
            var vm = sp.GetRequiredService<ValormatikViewModel>();
            // TemizleCommand resets the rows, so rows saved by an earlier run cannot change the
            // average.
            vm.TemizleCommand.Execute(null);
            vm.Satirlar[0].Tarih = new DateTimeOffset(bugun.AddDays(10));
            vm.Satirlar[0].Tutar = "1000";
            vm.SatirEkleCommand.Execute(null);
            vm.Satirlar[1].Tarih = new DateTimeOffset(bugun.AddDays(30));
            vm.Satirlar[1].Tutar = "3000";

            Assert.Equal("₺4.000", vm.ToplamTutar);
            // The average is weighted by amount: (1000 × 10 + 3000 × 30) / 4000 = 25 days.
            Assert.Equal("25 gün", vm.OrtalamaVadeGun);
        }

        using (var sp = ortam.Servisler())
        {
            var vm = sp.GetRequiredService<ValormatikViewModel>();
            // Row amounts are saved and come back with thousands separators.
            Assert.Equal(["1.000", "3.000"], vm.Satirlar.Select(s => s.Tutar));
            Assert.Equal("25 gün", vm.OrtalamaVadeGun);
            Assert.Equal(bugun.AddDays(25).ToString("dd.MM.yyyy"), vm.OrtalamaVadeTarihi);
        }
    }

    [Fact]
    public void Iskonto_NetKdvVeKarIkiModda_ModSonrakiAcilistaDurur()
    {
        using (var sp = ortam.Servisler())
        {
            var vm = sp.GetRequiredService<IskontoViewModel>();
            vm.KarMarjModu = false;
            vm.ListeFiyati = "100";
            vm.IskontoOrani = "10";
            vm.VergiOrani = 20;
            vm.KarOrani = "25";

            // 100 less 10% is 90; adding 20% VAT gives 108.
            Assert.Equal("₺108,00", vm.VergiDahilTutar);
            Assert.Equal("90,00 + KDV", vm.IskontoluAltMetin);
            // Markup mode: 90 × 1.25 = 112.50, and with 20% VAT that is 135. The profit is 22.50,
            // or 27 with VAT.
            Assert.Equal("₺135,00", vm.KarliVergiDahilTutar);
            Assert.Equal("₺27,00 (22,50 + KDV)", vm.KarTutariMetni);

            vm.ModDegistirCommand.Execute(null);

            Assert.Equal("Kâr: Marj", vm.ModDugmesiMetni);
            // Margin mode: 90 / (1 − 0.25) = 120, and with 20% VAT that is 144. The profit is 30,
            // or 36 with VAT.
            Assert.Equal("₺144,00", vm.KarliVergiDahilTutar);
            Assert.Equal("₺36,00 (30,00 + KDV)", vm.KarTutariMetni);

            // %100'ü aşan iskonto %100'e çekilir.
            vm.IskontoOrani = "150";
            // An entry of 150 is clamped to 100, so the net price and the VAT-inclusive amount
            // become zero.
            Assert.Equal("100", vm.IskontoOrani);
            Assert.Equal("₺0,00", vm.VergiDahilTutar);
        }

        using (var sp = ortam.Servisler())
            Assert.True(sp.GetRequiredService<IskontoViewModel>().KarMarjModu);
    }
}
