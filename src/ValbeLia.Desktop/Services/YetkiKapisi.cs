using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Views;

namespace ValbeLia.Desktop.Services;

public static class YetkiKapisi
{
    // NavigationService debounce'undan (400ms) uzun: sayfanın OnNavigatedTo'sundan hemen
    // yapılan yönlendirme debounce'a takılır, bu yüzden dispatcher'da bekleyip gidilir.
    private const int DebounceAsimiMs = 450;

    /// <summary>Engelliyse YetkiYokPage gösterir ve true döner.</summary>
    public static bool Kapali(IslemId islem, string modulAdi)
    {
        // With no signed-in user nothing counts as blocked and the method returns false.
        var kullanici = App.Services.GetRequiredService<IAuthService>().CurrentUser;
        // Erişim anahtarı Core'daki IslemIdExtensions.Key'den gelir.
        if (kullanici?.Engelli(islem.Key()) != true) return false;

        YetkiYokAc(modulAdi);
        return true;
    }

    /// <summary>
    /// async void: Kapali returns true at once and the navigation runs after the delay. Exceptions
    /// here never reach the caller.
    /// </summary>
    private static async void YetkiYokAc(string modulAdi)
    {
        await Task.Delay(DebounceAsimiMs);
        App.Services.GetRequiredService<INavigationService>().NavigateAndRemoveCurrent<YetkiYokPage>(
            new YetkiYokArg(modulAdi));
    }
}
