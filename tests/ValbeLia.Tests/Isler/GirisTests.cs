using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>Giriş işi: LoginViewModel → AuthService → POST /login.</summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class GirisTests(PortalOrtami ortam)
{
    [Fact]
    public async Task Giris_TokenOturumVeSonKullaniciAdiSaklanir()
    {
        var oturum = new BellekOturumDeposu();
        var kimlik = new BellekKimlikDeposu();
        using var sp = ortam.Servisler(oturum, kimlik);
        var vm = sp.GetRequiredService<LoginViewModel>();
        var basarili = false;
        vm.GirisBasarili += (_, _) => basarili = true;

        vm.KullaniciAdi = "ayilmaz";
        vm.Sifre = "Demo.1234";
        await vm.LoginCommand.ExecuteAsync(null);

        Assert.True(basarili, vm.ErrorMessage);
        Assert.False(string.IsNullOrEmpty(sp.GetRequiredService<ITokenProvider>().Token));
        Assert.NotNull(oturum.Oturum);
        Assert.Equal("ayilmaz", kimlik.Kimlik?.KullaniciAdi);
        Assert.Equal("ayilmaz", sp.GetRequiredService<ISettingsStore>().Get("SonKullaniciAdi"));
    }

    [Fact]
    public async Task YanlisSifre_MesajGosterilir()
    {
        using var sp = ortam.Servisler();
        var vm = sp.GetRequiredService<LoginViewModel>();

        vm.KullaniciAdi = "ayilmaz";
        vm.Sifre = "yanlis";
        await vm.LoginCommand.ExecuteAsync(null);

        Assert.Equal("Kullanıcı adı veya şifre hatalı.", vm.ErrorMessage);
    }
}
