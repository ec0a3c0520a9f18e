/*
 * Covers interactive login and silent login at startup. In-memory session and credential stores
 * are passed in so the test can see what was saved or cleared. A closed local port stands in for
 * an unreachable server. That separates a stored-session login, which needs no network, from a
 * credential login, which posts to /login. The same fixture builds each provider, and one provider
 * logs in to produce a session that another then reuses.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Api.Client;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Giriş işi: LoginViewModel → AuthService → POST /login. Açılışta sessiz giriş (LoginPage'in
/// sürdüğü yol): kayıtlı oturum ağsız, yoksa kayıtlı kimlikle POST /login.
/// </summary>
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
        // GirisBasarili fires only on success. ErrorMessage is passed to the assert so a failure
        // shows the reason.
        vm.GirisBasarili += (_, _) => basarili = true;

        vm.KullaniciAdi = "ayilmaz";
        vm.Sifre = "Demo.1234";
        await vm.LoginCommand.ExecuteAsync(null);

        Assert.True(basarili, vm.ErrorMessage);
        Assert.False(string.IsNullOrEmpty(sp.GetRequiredService<ITokenProvider>().Token));
        Assert.NotNull(oturum.Oturum);
        Assert.Equal("ayilmaz", kimlik.Kimlik?.KullaniciAdi);
        // The last user name is also written to the settings store under "SonKullaniciAdi".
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

    // Kapalı port: buraya giden her çağrı ağ hatası verir.
    private const string KapaliAdres = "http://127.0.0.1:1";

    [Theory]
    [InlineData(60, true)]
    [InlineData(0, false)] // 1 dk'lık paydan az kalmış token: kayıtlı kimliğe düşülür
    public async Task Acilis_KayitliOturumTokenGecerliyseAgaCikmadanGirilir(int kalanDakika, bool girer)
    {
        var oturum = new BellekOturumDeposu();
        using (var girisli = ortam.Servisler(oturum))
            Assert.True((await girisli.GetRequiredService<IAuthService>().LoginAsync("ayilmaz", "Demo.1234")).Success);
        // Only the token's expiry is changed; the token itself stays as the first login saved it.
        oturum.Oturum = oturum.Oturum! with { TokenSonKullanma = DateTimeOffset.UtcNow.AddMinutes(kalanDakika) };

        // The closed address proves a successful auto-login used only the stored session.
        using var sp = ortam.Servisler(oturum, adres: KapaliAdres);
        var auth = sp.GetRequiredService<IAuthService>();
        var user = await auth.TryAutoLoginAsync();

        Assert.Equal(girer ? "ayilmaz" : null, user?.KullaniciAdi);
        Assert.Equal(girer ? oturum.Oturum.Token : null, sp.GetRequiredService<ITokenProvider>().Token);
        // CurrentUser is the same object the call returned, or null when login did not happen.
        Assert.Same(user, auth.CurrentUser);
    }

    [Theory]
    [InlineData("Demo.1234", true, true, null, null, true)]
    [InlineData("yanlis", true, false, GirisHatasiKarari.KimlikGecersiz, "Kullanıcı adı veya şifre hatalı.", false)]
    [InlineData("Demo.1234", false, false, GirisHatasiKarari.TekrarDene, LorrelinAgHatasiException.VarsayilanMesaj, true)]
    [InlineData(null, true, false, null, null, false)] // kayıtlı kimlik yok: denenmez, form açılır
    public async Task SessizGiris_KarariKimligeVeSunucuyaGore(
        string? sifre, bool sunucuAcik, bool girer, GirisHatasiKarari? karar, string? mesaj, bool kimlikKalir)
    {
        // A null password means no stored credential exists.
        var kimlik = new BellekKimlikDeposu { Kimlik = sifre is null ? null : new StoredKimlik("ayilmaz", sifre) };
        // A null address keeps the fixture's running server; otherwise every call goes to the
        // closed port.
        using var sp = ortam.Servisler(kimlik: kimlik, adres: sunucuAcik ? null : KapaliAdres);

        var sonuc = await sp.GetRequiredService<IAuthService>().SessizGirisAsync();

        Assert.Equal(girer, sonuc.User is not null);
        Assert.Equal(karar, sonuc.Karar);
        Assert.Equal(mesaj, sonuc.Mesaj);
        // Rejected credentials clear the stored credential, while a network failure keeps it for
        // the next try.
        Assert.Equal(kimlikKalir, kimlik.Kimlik is not null);
    }
}
