using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Giriş sayfası, uygulamanın başlangıcı. Açılışta önce kayıtlı oturum (ağsız), sonra kayıtlı
/// kimlikle sessiz giriş denenir; olmazsa form gösterilir. Başarılı girişte ana sayfaya geçilir
/// ve girişten önce gelen derin link açılır.
/// </summary>
public sealed partial class LoginPage : Page
{
    // NavigationService debounce'undan (400ms) uzun: ilk deneme debounce'a takılırsa
    // ikinci deneme geçer.
    private const int DebounceAsimiMs = 450;

    // Ağ/sunucu hatasında sessiz giriş bu kadar bekleyip bir kez daha denenir.
    private const int SessizTekrarBeklemeMs = 3000;

    /// <summary>
    /// A new token source is created on each arrival. Leaving the page cancels it, which stops a
    /// pending silent login or its retry wait.
    /// </summary>
    private CancellationTokenSource? _sessizGirisCts;

    public LoginViewModel ViewModel { get; }

    public LoginPage()
    {
        ViewModel = App.Services.GetRequiredService<LoginViewModel>();
        InitializeComponent();
        MarkaLogo.Kurumsal(KurumsalLogo);
        // The form login and the silent login both end in AnaSayfayaGecAsync, so the navigation
        // rules are the same for both.
        ViewModel.GirisBasarili += async (_, _) => await AnaSayfayaGecAsync();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        _sessizGirisCts = new CancellationTokenSource();
        // The flag is set before the first await, so the busy state covers the whole attempt. The
        // finally block clears it even if navigation throws.
        ViewModel.SessizGirisDeneniyor = true;
        try
        {
            if (await SessizGirisAsync(_sessizGirisCts.Token))
                await AnaSayfayaGecAsync();
        }
        finally
        {
            ViewModel.SessizGirisDeneniyor = false;
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        _sessizGirisCts?.Cancel();
    }

    /// <summary>
    /// Kayıtlı oturum ya da kayıtlı kimlikle giriş. Kimlik yoksa form sessizce açılır; başarısız
    /// denemede formda sebebi söylenir. Kimlik geçersizse (silindi) ve 429'da tekrar denenmez;
    /// ağ/sunucu hatasında bekleyip bir kez daha denenir.
    /// </summary>
    private async Task<bool> SessizGirisAsync(CancellationToken ct)
    {
        var auth = App.Services.GetRequiredService<IAuthService>();
        try
        {
            // The saved session is tried first because it needs no network. The saved credential
            // is tried only when this returns null.
            if (await auth.TryAutoLoginAsync(ct) is not null)
                return true;

            // There are at most two attempts. The loop returns on success, when no credential is
            // saved, on a decision other than retry, or after the second attempt. The worst case
            // is two calls plus a 3000 ms wait.
            for (var deneme = 1; ; deneme++)
            {
                var sonuc = await auth.SessizGirisAsync(ct);
                if (sonuc.User is not null)
                    return true;

                // Denenmedi: kayıtlı kimlik yok.
                if (sonuc.Karar is not { } karar)
                    return false;

                // Only TekrarDene earns a second attempt. The message from the last failed attempt
                // is shown on the form.
                if (karar != GirisHatasiKarari.TekrarDene || deneme == 2)
                {
                    ViewModel.ErrorMessage = sonuc.Mesaj;
                    return false;
                }

                // Cancelling during this wait throws. The catch below turns that into false, which
                // leaves the form shown.
                await Task.Delay(SessizTekrarBeklemeMs, ct);
            }
        }
        catch (Exception)
        {
            // Sayfa kapandı ya da kayıtlı veri okunamadı: form açılır.
            return false;
        }
    }

    private async Task AnaSayfayaGecAsync()
    {
        // Ana sayfaya git; ilk deneme debounce'a takılırsa bekleyip bir kez daha dene.
        var nav = App.Services.GetRequiredService<INavigationService>();
        // A false result is treated as a debounce rejection. Waiting 450 ms, which is longer than
        // the 400 ms window, lets the second call through. The second result is not checked.
        if (!nav.NavigateAndClearStack<HomePage>())
        {
            await Task.Delay(DebounceAsimiMs);
            nav.NavigateAndClearStack<HomePage>();
        }

        // Girişten önce gelen derin link (soğuk açılış ya da oturum yokken) şimdi açılır.
        DerinLinkler.BekleyeniAc(nav);
    }

    // Şifre kutusunda Enter girişi başlatır.
    private void Sifre_KeyDown(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key != Windows.System.VirtualKey.Enter) return;
        if (ViewModel.LoginCommand.CanExecute(null))
            ViewModel.LoginCommand.Execute(null);
        // Enter is marked handled even when the command cannot execute, so the key goes no
        // further.
        e.Handled = true;
    }
}
