/*
 * Loads the lines of two seeded invoices through FaturaKalemleriViewModel. It checks totals, the
 * VAT breakdown, discount emphasis, search filtering and which output the button offers. It then
 * downloads the original or a generated PDF through IFaturaService using the view model's
 * FaturaGuid. Hazirla must run before LoadCommand, because it supplies the invoice GUID, date and
 * number.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Fatura kalemleri işi: FaturaKalemleriViewModel → IFaturaService → GET /faturalar/satirlar, PDF ve orijinal.</summary>
public sealed class FaturaTests(PortalOrtami ortam) : IClassFixture<PortalOrtami>
{
    [Fact]
    public async Task FaturaKalemleri_ToplamlarKdvIskontoAramaVeOrijinal()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<FaturaKalemleriViewModel>();
        vm.Hazirla("1706d493-f34d-547e-bf34-89a814124e39", "05.09.2026", "VBF2026000412");

        await vm.LoadCommand.ExecuteAsync(null);

        Assert.Null(vm.ErrorMessage);
        // The title joins the document number and date with a middle dot.
        Assert.Equal("VBF2026000412 · 05.09.2026", vm.KalemBasligi);
        Assert.Equal(3, vm.Satirlar.Count);
        Assert.Equal("₺66.787,80", vm.GenelToplam);
        Assert.Equal("₺7.363,50", vm.IskontoToplam);
        // A non-zero discount total turns on IskontoVurgulu.
        Assert.True(vm.IskontoVurgulu);
        // All three lines share one 20% rate, so a single VAT row is listed.
        Assert.Equal([("KDV %20", "₺11.131,30")], vm.KdvSatirlari.Select(k => (k.Etiket, k.Tutar)));
        Assert.Equal("120.01.0042", vm.AltBaslik);

        vm.AramaMetni = "derz";
        // The search text filters the lines at once, leaving only the one that matches "derz".
        Assert.Equal("VB-2001", Assert.Single(vm.Satirlar).StokKodu);

        // This invoice has an original, so the original is fetched. The second test's invoice has
        // none and gets a generated PDF instead.
        Assert.True(vm.OrijinalMi);
        var orijinal = await sp.GetRequiredService<IFaturaService>().GetOrijinalAsync(vm.FaturaGuid!);
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(orijinal, 0, 4));
    }

    [Fact]
    public async Task OrijinaliOlmayanFaturadaKendiPdfi()
    {
        using var sp = await ortam.GirisliServisler();
        var vm = sp.GetRequiredService<FaturaKalemleriViewModel>();
        vm.Hazirla("ac1b4acb-8c67-5cb2-9cb4-2b4169dae14d", "14.10.2026", "VBF2026000511");

        await vm.LoadCommand.ExecuteAsync(null);

        // Without an original, the button reads "PDF".
        Assert.Equal(("PDF", false), (vm.CiktiDugmesiMetni, vm.OrijinalMi));
        var pdf = await sp.GetRequiredService<IFaturaService>().GetPdfAsync(vm.FaturaGuid!);
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
    }
}
