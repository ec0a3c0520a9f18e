/*
 * Covers session drop, logout and forced update, using in-memory stores and a live server. A token
 * the server no longer knows makes an authenticated call fail, and the drop is reported on
 * IOturumDustuBus. Logging out with or without keeping the saved credentials decides whether
 * silent login can still run. A separate server with a higher minimum version makes login fail,
 * and this is reported once on IForceUpdateBus. Bus handlers are attached before the calls that
 * trigger them.
 */
using Microsoft.Extensions.DependencyInjection;
using Refit;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.PortalApi;

namespace ValbeLia.Tests.Isler;

/// <summary>
/// Oturum düşmesi, çıkış ve zorunlu güncelleme: API istemcisinin işleyicisi 401'i IOturumDustuBus'a
/// (OturumDustuKapisi dinler), 426'yı IForceUpdateBus'a (ZorunluGuncellemeKapisi dinler) bildirir.
/// Kapılar ve OturumKapatma WinUI ister; burada çağırdıkları AuthService.LogoutAsync ve LoginViewModel koşar.
/// </summary>
[Collection(PortalKoleksiyonu.Ad)]
public sealed class OturumTests(PortalOrtami ortam)
{
    [Fact]
    public async Task OturumDustu_GiristeSebepGosterilirKayitliKimlikleYenidenGirilir()
    {
        using var sp = await ortam.GirisliServisler();
        var auth = sp.GetRequiredService<IAuthService>();
        // The casts expose the in-memory stores' state directly and hold only while these
        // implementations are registered.
        var oturum = (BellekOturumDeposu)sp.GetRequiredService<IOturumStore>();
        var kimlik = (BellekKimlikDeposu)sp.GetRequiredService<IKimlikStore>();
        var sebepler = new List<string>();
        sp.GetRequiredService<IOturumDustuBus>().Dustu += (_, sebep) => sebepler.Add(sebep);

        // Sunucunun artık tanımadığı token (süresi dolmuş gibi): oturumlu çağrı 401 alır.
        sp.GetRequiredService<ITokenProvider>().Set("7.0.suresi-dolmus");
        await Assert.ThrowsAsync<ApiException>(() => sp.GetRequiredService<ICariService>().GetCarilerimAsync());
        // One failed call yields exactly one drop notification.
        Assert.Single(sebepler);

        // OturumDustuKapisi → OturumKapatma.YapAsync(kimligiDeSil: false).
        await auth.LogoutAsync(kimligiDeSil: false);
        Assert.Null(oturum.Oturum);
        Assert.NotNull(kimlik.Kimlik);

        // Yeni LoginPage: sebep görünür; kayıtlı oturum yok, kayıtlı kimlikle sessizce yeniden girilir.
        var vm = sp.GetRequiredService<LoginViewModel>();
        Assert.Equal("Oturumunuzun süresi doldu. Lütfen yeniden giriş yapın.", vm.OturumUyarisi);
        // Auto-login finds no stored session and returns null; silent login then succeeds with the
        // kept credentials.
        Assert.Null(await auth.TryAutoLoginAsync());
        Assert.Equal("ayilmaz", (await auth.SessizGirisAsync()).User?.KullaniciAdi);
    }

    [Fact]
    public async Task CikisYap_KayitliKimlikSilinirAcilistaFormGelir()
    {
        using var sp = await ortam.GirisliServisler();
        var auth = sp.GetRequiredService<IAuthService>();

        // HomePage "Çıkış Yap" → OturumKapatma.YapAsync(true).
        await auth.LogoutAsync(kimligiDeSil: true);

        Assert.Null(sp.GetRequiredService<ITokenProvider>().Token);
        Assert.Null(((BellekKimlikDeposu)sp.GetRequiredService<IKimlikStore>()).Kimlik);
        Assert.Null(await auth.TryAutoLoginAsync());
        // Assert.Same expects the shared Denenmedi instance, meaning no attempt was made without
        // credentials.
        Assert.Same(SessizGirisSonucu.Denenmedi, await auth.SessizGirisAsync());
    }

    [Fact]
    public async Task EskiSurum_426GuncellemeKapisinaBirKezUlasirGiristeMesajGosterilir()
    {
        // Port 0 lets the OS pick a free port; the client, built for version 1.9.9, targets this
        // server's first bound address.
        await using var sunucu = await PortalSunucusu.BaslatAsync("http://127.0.0.1:0", a => a.MinSurum = "2.0.0");
        using var sp = ortam.Servisler(surum: "1.9.9", adres: sunucu.Urls.First());
        var bilgiler = new List<ForceUpdateInfo>();
        sp.GetRequiredService<IForceUpdateBus>().Notified += (_, bilgi) => bilgiler.Add(bilgi);
        var vm = sp.GetRequiredService<LoginViewModel>();
        vm.KullaniciAdi = "ayilmaz";
        vm.Sifre = "Demo.1234";

        // Login runs twice while the bus must be notified only once, yet the error message is
        // still shown.
        await vm.LoginCommand.ExecuteAsync(null);
        await vm.LoginCommand.ExecuteAsync(null);

        Assert.Equal("Uygulamanın yeni sürümü gerekli. Devam etmek için lütfen güncelleyin.", vm.ErrorMessage);
        var bilgi = Assert.Single(bilgiler);
        Assert.Equal(("2.0.0", "https://indir.valbelia.com.tr/masaustu"), (bilgi.MinSurum, bilgi.GuncellemeUrl));
    }
}
