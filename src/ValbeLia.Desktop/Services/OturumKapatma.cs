using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.Desktop.Views;

namespace ValbeLia.Desktop.Services;

public static class OturumKapatma
{
    // NavigationService debounce'undan (400ms) uzun: ilk deneme debounce'a takılırsa
    // ikinci deneme geçer.
    private const int DebounceAsimiMs = 450;

    /// <summary>
    /// Steps are ordered as follows: logout, then view-model, draft and disk cleanup, then
    /// navigation. If LogoutAsync throws, the user's state is not reset and no navigation happens.
    /// </summary>
    public static async Task YapAsync(bool kimligiDeSil = true)
    {
        await App.Services.GetRequiredService<IAuthService>().LogoutAsync(kimligiDeSil);
        App.Services.GetRequiredService<CariHesaplarViewModel>().Sifirla();
        App.Services.GetRequiredService<CariHareketlerViewModel>().Sifirla();
        App.Services.GetRequiredService<KartOdemeViewModel>().Sifirla();
        App.Services.GetRequiredService<KartlarimViewModel>().Sifirla();
        App.Services.GetRequiredService<BekleyenSiparisViewModel>().Sifirla();
        App.Services.GetRequiredService<SiparisVerViewModel>().Sifirla();
        App.Services.GetRequiredService<GeriBildirimRozetViewModel>().Sifirla();
        App.Services.GetRequiredService<TekliflerimViewModel>().Sifirla();
        App.Services.GetRequiredService<UrunHareketlerimViewModel>().Sifirla();
        // Önceki kullanıcının taslak faturaları boşaltılır.
        App.Services.GetRequiredService<TaslakFaturaDeposu>().Temizle();
        // Diskteki kullanıcıya ait veriler silinir.
        DiskKullaniciVerileri.Temizle();
        // Login'e git; ilk deneme debounce'a takılırsa bekleyip bir kez daha dene.
        var nav = App.Services.GetRequiredService<INavigationService>();
        // A false result, such as a debounced call, gets exactly one retry after 450 ms. The
        // retry's result is ignored.
        if (nav.NavigateAndClearStack<LoginPage>()) return;
        await Task.Delay(DebounceAsimiMs);
        nav.NavigateAndClearStack<LoginPage>();
    }
}
