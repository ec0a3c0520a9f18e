/*
 * Drives the home page: on load it fills the view model, then the accounts data and balance card,
 * then the feedback badge and support cards, and may show the what's-new dialog. After that it
 * starts the catalog badge refresh and, once per process, a customer-logo refresh and an update
 * check, using the two static flags. The customer logo is redrawn whenever the logo store raises
 * its change event. The same dispatcher-marshalled, try/catch-guarded dialog pattern is used for
 * the what's-new box, the restart prompt after a background update download, and the sign-out
 * confirmation.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class HomePage : Page
{
    /// <summary>
    /// The target area is handed to the logo store's Olc together with the two caps below; Olc
    /// returns the width and height to apply, or nothing when the logo cannot be sized.
    /// </summary>
    private const double LogoHedefAlan = 1400; // piksel² — yaklaşık 37-38 px kenar
    private const double LogoMaxGenislik = 120;
    private const double LogoMaxYukseklik = 36;

    /// <summary>
    /// Güncelleme denetimi oturum başına bir kez yapılır; ana sayfaya her
    /// dönüldüğünde ağ denetimi tekrarlanmaz.
    /// </summary>
    private static bool _guncellemeBuOturumdaBakildi;

    /// <summary>
    /// Static, so it outlives each HomePage instance: after the first load sets it, later loads
    /// skip the server refresh for the rest of the process.
    /// </summary>
    internal static bool _logoBuOturumdaYoklandi;

    public HomeViewModel ViewModel { get; }

    public HomePage()
    {
        // Resolved before InitializeComponent, so ViewModel is already non-null when the markup's
        // elements are built.
        ViewModel = App.Services.GetRequiredService<HomeViewModel>();
        InitializeComponent();
        MarkaLogo.Kurumsal(KarsilamaLogo);
        // Must follow InitializeComponent because it writes to the named elements TemaIkonu and
        // TemaDugmesi.
        TemaDugmesiniTazele();
        Loaded += HomePage_Loaded;
        MusteriLogolari.Degisti += MusteriLogosuDegisti;
        // Detaching on Unloaded keeps the static store from holding a reference to this page after
        // it leaves the visual tree.
        Unloaded += (_, _) => MusteriLogolari.Degisti -= MusteriLogosuDegisti;
    }

    private static MusteriLogoDeposu MusteriLogolari =>
        App.Services.GetRequiredService<MusteriLogoDeposu>();

    private async System.Threading.Tasks.Task MusteriLogosunuUygulaAsync()
    {
        var depo = MusteriLogolari;
        var gorsel = await depo.GorselAsync();
        var olcu = depo.Olc(LogoHedefAlan, LogoMaxGenislik, LogoMaxYukseklik);
        // Missing image or missing size both hide the logo and its separator together, so the
        // separator never shows beside an empty slot.
        if (gorsel is null || olcu is not { } o)
        {
            MusteriLogosu.Source = null;
            MusteriLogosu.Visibility = Visibility.Collapsed;
            LogoAyraci.Visibility = Visibility.Collapsed;
            return;
        }

        MusteriLogosu.Source = gorsel;
        MusteriLogosu.Width = o.Genislik;
        MusteriLogosu.Height = o.Yukseklik;
        MusteriLogosu.Visibility = Visibility.Visible;
        LogoAyraci.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// The change event is turned into work posted on this page's dispatcher queue, so the Image
    /// element is updated from the UI thread; the damga argument is not used.
    /// </summary>
    private void MusteriLogosuDegisti(object? gonderen, long damga) =>
        DispatcherQueue.TryEnqueue(async () => await MusteriLogosunuUygulaAsync());

    private IThemeService Temalar => App.Services.GetRequiredService<IThemeService>();

    private void Tema_Click(object sender, RoutedEventArgs e)
    {
        // The next theme is computed from the stored theme and the page's ActualTheme; the button
        // is refreshed right after so its icon and tooltip follow the new current theme.
        Temalar.SetTheme(Temalar.CurrentTheme.Sonraki(ActualTheme));
        TemaDugmesiniTazele();
    }

    /// <summary>
    /// Dairenin simgesi ne uygulanacağını değil, şu anki temayı gösterir;
    /// tıklanınca hangi temaya geçileceğini ipucu ve erişilebilirlik
    /// adının ikinci bölümü söyler.
    /// </summary>
    private void TemaDugmesiniTazele()
    {
        var mevcut = Temalar.CurrentTheme;
        var sonraki = mevcut.Sonraki(ActualTheme);

        TemaIkonu.Glyph = mevcut.Glyph();

        var ipucu = $"Tema: {mevcut.Ad()} — {sonraki.Ad()} temaya geç";
        ToolTipService.SetToolTip(TemaDugmesi, ipucu);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(TemaDugmesi, ipucu);
    }

    private async void HomePage_Loaded(object sender, RoutedEventArgs e)
    {
        // Yukle runs once here and again after the account list has loaded, so the page fills
        // first and is refreshed with account data.
        ViewModel.Yukle();
        await MusteriLogosunuUygulaAsync();

        // Bakiye kartı cari hesaplar ve özetinden beslenir.
        var cariVm = App.Services.GetRequiredService<CariHesaplarViewModel>();
        await cariVm.LoadCommand.ExecuteAsync(null);
        ViewModel.Yukle();
        await cariVm.OzetiYukleAsync();
        // Balance is refreshed only after the account summary finishes loading, since the card
        // reads from it.
        ViewModel.BakiyeyiTazele();

        var rozetIzleyen = App.Services.GetRequiredService<GeriBildirimRozetViewModel>();
        // Subscribes before the awaited refresh, so an unread-count change raised during
        // YenileAsync already reaches Rozet_Degisti.
        RozetiIzle(rozetIzleyen);
        await rozetIzleyen.YenileAsync();
        ViewModel.DestegiTazele();

        if (ViewModel.YenilikPenceresiAcilmali)
        {
            // Awaited, so the catalog badge, logo refresh and update check below start only after
            // the what's-new dialog closes.
            await YenilikleriGosterAsync();
        }

        // This call and the two below are not awaited; the handler finishes without waiting for
        // them.
        ViewModel.KatalogRozetiniTazeleAsync();

        // Logo sunucudan oturum başına bir kez yenilenir.
        if (!_logoBuOturumdaYoklandi)
        {
            // The flag is set before the refresh starts, so a second load during the same session
            // does not start another one.
            _logoBuOturumdaYoklandi = true;
            MusteriLogolari.YenileAsync();
        }

        if (!_guncellemeBuOturumdaBakildi)
        {
            _guncellemeBuOturumdaBakildi = true;
            GuncellemeyiArkaPlandaKontrolEtAsync();
        }
    }

    /// <summary>
    /// Geri bildirim rozetinin okunmamış sayısı değiştikçe destek kartları
    /// tazelenir. Sayfaya her girişte bir kez bağlanır; PropertyChanged
    /// sızıntısı olmasın diye sayfadan çıkınca koparılır.
    /// </summary>
    private GeriBildirimRozetViewModel? _izlenenRozet;

    private void RozetiIzle(GeriBildirimRozetViewModel rozet)
    {
        // Already subscribed on this visit; a second subscription would make each unread change
        // refresh the support cards twice.
        if (_izlenenRozet is not null)
        {
            return;
        }

        _izlenenRozet = rozet;
        rozet.PropertyChanged += Rozet_Degisti;
    }

    private void Rozet_Degisti(object? gonderen, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(GeriBildirimRozetViewModel.Okunmamis))
        {
            return;
        }

        ViewModel.DestegiTazele();
    }

    protected override void OnNavigatedFrom(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);

        // Nothing to detach if RozetiIzle never ran, for example when the page is left before
        // loading completed.
        if (_izlenenRozet is not { } rozet)
        {
            return;
        }

        rozet.PropertyChanged -= Rozet_Degisti;
        _izlenenRozet = null;
    }

    /// <summary>
    /// Güncelleme denetlenir ve paket arka planda indirilir; ardından
    /// kullanıcıya uygulamayı şimdi yeniden başlatmak isteyip istemediği sorulur.
    /// </summary>
    private async System.Threading.Tasks.Task GuncellemeyiArkaPlandaKontrolEtAsync()
    {
        try
        {
            var servis = App.Services.GetRequiredService<IGuncellemeServisi>();
            // A null result from KontrolEtAsync means no update package, and the method returns
            // without downloading.
            if (await servis.KontrolEtAsync() is not { } paket)
            {
                return;
            }

            await servis.IndirAsync(paket, null);

            // The queued lambda runs after this outer try has already returned, so it needs its
            // own catch; exceptions thrown inside it never reach the outer handler.
            DispatcherQueue.TryEnqueue(async () =>
            {
                try
                {
                    await YenidenBaslatmaSorAsync(servis, paket);
                }
                catch
                {
                    // Soru gösterilemezse güncelleme yine de
                    // uygulama kapanırken kurulur.
                    try
                    {
                        // Fallback when the prompt fails: the package is scheduled to install at
                        // exit, the same outcome as choosing Later.
                        servis.CikistaUygula(paket);
                    }
                    catch
                    {
                        // Kapanışta kurma da başarısız olursa sessizce geçilir.
                    }
                }
            });
        }
        catch
        {
            // Arka plan denetimi ya da indirme başarısız olursa sessizce geçilir.
        }
    }

    private async System.Threading.Tasks.Task YenidenBaslatmaSorAsync(
        IGuncellemeServisi servis, BekleyenGuncelleme paket)
    {
        // Prefers the main window content's XamlRoot and uses the page's own XamlRoot only when
        // that is unavailable.
        var xamlRoot = (App.Window.Content as FrameworkElement)?.XamlRoot ?? XamlRoot;

        var diyalog = new ContentDialog
        {
            Title = "Güncelleme hazır",
            Content = new TextBlock
            {
                Text = $"v{paket.Surum} indirildi. Kurulum için uygulamanın yeniden başlatılması gerekiyor."
                     + "\n\nDaha Sonra derseniz güncelleme, uygulamayı kapattığınızda kendiliğinden kurulur.",
                TextWrapping = TextWrapping.Wrap,
            },
            PrimaryButtonText = "Yeniden Başlat",
            CloseButtonText = "Daha Sonra",
            DefaultButton = ContentDialogButton.Primary,
        };

        var sonuc = await DiyalogStili.Hazirla(diyalog, xamlRoot).ShowAsync();

        if (sonuc == ContentDialogResult.Primary)
        {
            // Primary installs and restarts now; closing the dialog in any other way schedules the
            // install for exit.
            servis.UygulaVeYenidenBaslat(paket);
        }
        else
        {
            servis.CikistaUygula(paket);
        }
    }

    private async void Yenilikler_Click(object sender, RoutedEventArgs e) => await YenilikleriGosterAsync();

    private bool _yenilikAcik;

    private async System.Threading.Tasks.Task YenilikleriGosterAsync()
    {
        // İki kutu üst üste açılmasın — örneğin ilk girişteki otomatik
        // gösterim ile bağlantıya tıklama çakışırsa.
        if (_yenilikAcik)
        {
            return;
        }

        // The flag is cleared in finally, so a failed ShowAsync does not block the dialog for
        // good.
        _yenilikAcik = true;
        try
        {
            await DiyalogStili.Hazirla(new YeniliklerDialog(ViewModel.SurumSade), XamlRoot).ShowAsync();

            // Kutu kapandıktan sonra yenilikler görüldü olarak işaretlenir.
            ViewModel.YenilikleriGorulduIsaretle();
        }
        catch
        {
            // Kutu gösterilemezse sessizce geçilir.
        }
        finally
        {
            _yenilikAcik = false;
        }
    }

    private void Sekme_SelectionChanged(SelectorBar sender, SelectorBarSelectionChangedEventArgs args)
    {
        // Only the profile tab shows the profile panel; any other selected item, including none,
        // shows the home panel.
        var profil = ReferenceEquals(sender.SelectedItem, ProfilSekmesi);
        AnaSayfaPaneli.Visibility = profil ? Visibility.Collapsed : Visibility.Visible;
        ProfilPaneli.Visibility = profil ? Visibility.Visible : Visibility.Collapsed;
    }

    private void Kart_Click(object sender, ItemClickEventArgs e)
    {
        // Cards with no target page do nothing when clicked.
        if (e.ClickedItem is not PortalKart kart || kart.HedefSayfa is null)
        {
            return;
        }

        var nav = App.Services.GetRequiredService<INavigationService>();
        var cariVm = App.Services.GetRequiredService<CariHesaplarViewModel>();

        // Tek hesap varsa doğrudan onun hareketlerine gidilir; aksi hâlde
        // hesap listesine düşülür ve kullanıcı hesabı orada seçer.
        if (kart.HedefSayfa == typeof(CariHesaplarPage)
            && cariVm.TekHesap is { } hesap)
        {
            nav.Navigate<CariHareketlerPage>(
                new CariHareketlerArg(hesap.OdemeKodu, hesap.EkstreBasligi, hesap.MerkezKodu));
            return;
        }

        nav.Navigate(kart.HedefSayfa);
    }

    private async void Cikis_Click(object sender, RoutedEventArgs e)
    {
        var diyalog = new ContentDialog
        {
            Title = "Çıkış Yap",
            Content = new TextBlock
            {
                Text = "Oturumunuz kapatılacak ve tekrar giriş yapmanız gerekecek.",
                TextWrapping = TextWrapping.Wrap,
            },
            PrimaryButtonText = "Çıkış Yap",
            CloseButtonText = "Vazgeç",
            DefaultButton = ContentDialogButton.Close,
        };

        var sonuc = await DiyalogStili.Hazirla(diyalog, XamlRoot).ShowAsync();

        // Any result other than Primary, including dismissing the dialog, keeps the session open.
        if (sonuc != ContentDialogResult.Primary)
        {
            return;
        }

        await OturumuKapatAsync();
    }

    private static System.Threading.Tasks.Task OturumuKapatAsync() => OturumKapatma.YapAsync(true);
}
