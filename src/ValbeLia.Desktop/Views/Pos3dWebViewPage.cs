/*
 * Runs the 3D Secure step of a card payment. It takes the stashed card request, starts a bank
 * session through the server and loads the returned HTML form into a newly created WebView2, then
 * watches that control's navigation events. A redirect to the session's success or failure URL is
 * cancelled and only triggers polling of the server, whose answer alone decides whether the
 * receipt dialog or an error dialog is shown; either dialog then navigates back. Three flags are
 * shared by all handlers: _sonucIslendi lets only one result path run, _dialogAcik allows only one
 * dialog, and _bankaSayfasiAcildi separates failures before the bank page loaded from failures
 * after it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using Windows.UI;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Kart ödemesinin 3D Secure doğrulaması — banka sayfası uygulama içinde WebView2'de açılır.
/// Bankanın Başarılı/Hata yönlendirmesine güvenilmez; yönlendirme yalnızca sunucudan durum
/// sorgusunu tetikler ve nihai sonuç bu sorgudan alınır.
/// </summary>
public sealed partial class Pos3dWebViewPage : Page
{
    /// <summary>
    /// Holds the session from the start call: BasariUrl, HataUrl, OrderId and the form HTML. It
    /// stays null until the start succeeds, and the navigation handler and the status query return
    /// early while it is null.
    /// </summary>
    private ValbeLia.Core.Models.PosOdeme3dBaslatYaniti? _oturum;
    /// <summary>
    /// Set only through SonucIsleniyor. Once it is true, the watchdog and the navigation, DOM and
    /// process-failure handlers ignore further events, and the cancel button only navigates back.
    /// </summary>
    private bool _sonucIslendi;
    /// <summary>
    /// Whichever of BasariGosterAsync or HataGosterAsync runs first sets this, and later calls
    /// return at once. The page therefore shows at most one dialog and calls GeriDon once from that
    /// path.
    /// </summary>
    private bool _dialogAcik;
    private Microsoft.UI.Xaml.Controls.WebView2? _web;
    private DispatcherTimer? _watchdog;
    /// <summary>
    /// NavigationIds of started http(s) navigations. DOMContentLoaded only checks membership, while
    /// NavigationCompleted removes the id, so each tracked navigation is judged once when it
    /// completes.
    /// </summary>
    private readonly HashSet<ulong> _agNavigasyonlari = [];

    /// <summary>
    /// If no tracked page has loaded 30 seconds after the form is loaded, the watchdog reports that
    /// the bank page could not be opened.
    /// </summary>
    private const int AcsBeklemeSaniye = 30;
    /// <summary>
    /// Up to 5 queries with 1000 ms between them, which gives at most about 4 seconds of waiting
    /// plus the request times.
    /// </summary>
    private const int SorguDenemeSayisi = 5;
    private const int SorguAraligiMs = 1000;

    /// <summary>Banka sayfası gerçekten açıldı mı (HTTP yönlendirme yolu için).</summary>
    private bool _bankaSayfasiAcildi;

    public Pos3dWebViewPage()
    {
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // On back or forward navigation the payment is not restarted; the page returns
        // immediately.
        if (e.NavigationMode != NavigationMode.New)
        {
            GeriDon();
            return;
        }
        if (e.Parameter is not KartOdeme3dArg arg)
        {
            GeriDon();
            return;
        }

        // A null request means there is no card data to submit, so an error is shown and a banner
        // message is stored.
        var istek = App.Services.GetRequiredService<IKartOdemeGecici>().Al(arg.BankaPosAyarId, arg.Tutar);
        if (istek is null)
        {
            await HataGosterAsync("Ödeme Başlatılamadı", "Kart bilgileri alınamadı. Lütfen ödeme ekranına dönüp tekrar deneyin.", bannerYaz: true);
            return;
        }

        try
        {
            var oturum = await App.Services.GetRequiredService<IPosService>().Odeme3dBaslatAsync(istek);
            if (oturum is null)
            {
                await HataGosterAsync("Ödeme Başlatılamadı", "Banka oturumu açılamadı. Lütfen tekrar deneyin.", bannerYaz: true);
                return;
            }
            _oturum = oturum;

            _web = new Microsoft.UI.Xaml.Controls.WebView2();
            WebHost.Child = _web;

            var ortam = App.Services.GetRequiredService<WebView2Ortam>();
            // The control must be prepared before CoreWebView2 is used. The handlers are attached
            // before NavigateToString so that the first navigation the form triggers is seen.
            await ortam.KontrolHazirlaAsync(_web);
            _web.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
            _web.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
            _web.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            _web.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
            _web.NavigateToString(oturum.Html3dForm);
            DurumLabel.Text = "Bankanızın doğrulama sayfası açılıyor…";

            WatchdogBaslat();
        }
        catch (Exception ex)
        {
            // If the server rejected the payment with the code taksit_tavani, the payment screen's
            // view model receives the effective cap, or 1 when none was sent. The server's own
            // message is preferred over the translated fallback text.
            var govde = ApiHata.Govde(ex);
            // Sunucu taksit tavanı nedeniyle reddettiyse ödeme ekranı etkin tavanla güncellenir.
            if (govde?.Kod == "taksit_tavani")
            {
                var vm = App.Services.GetRequiredService<ValbeLia.Desktop.ViewModels.KartOdemeViewModel>();
                await vm.TavanReddiAlindiAsync(govde.EtkinTavan ?? 1);
            }
            var (baslik, cozum) = PosHataMesaji.Cevir(ex);
            await HataGosterAsync(baslik, govde?.Mesaj ?? cozum);
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Leaving the page always releases the timer and the WebView2. Temizle tolerates repeated
        // calls because it nulls both fields.
        Temizle();
    }

    /// <summary>Zamanlayıcıyı durdurur, WebView2 aboneliklerini ve kontrolü bırakır.</summary>
    private void Temizle()
    {
        _watchdog?.Stop();
        _watchdog = null;
        var core = _web?.CoreWebView2;
        if (core is not null)
        {
            core.NavigationStarting -= CoreWebView2_NavigationStarting;
            core.DOMContentLoaded -= CoreWebView2_DOMContentLoaded;
            core.NavigationCompleted -= CoreWebView2_NavigationCompleted;
            core.ProcessFailed -= CoreWebView2_ProcessFailed;
        }
        // The control is detached from the host before Close. Afterwards the null-conditional
        // calls make the method a no-op on fields already cleared.
        WebHost.Child = null;
        _web?.Close();
        _web = null;
    }

    private void WatchdogBaslat()
    {
        _watchdog = new DispatcherTimer { Interval = TimeSpan.FromSeconds(AcsBeklemeSaniye) };
        _watchdog.Tick += async (_, _) =>
        {
            // The timer is stopped first, so it fires at most once.
            _watchdog?.Stop();
            if (_sonucIslendi || _bankaSayfasiAcildi)
            {
                return;
            }
            SonucIsleniyor();
            await HataGosterAsync("Banka Sayfası Açılamadı", "Bankanın doğrulama sayfası açılamadı; ödeme alınmadı.\n\nİnternet bağlantınızı kontrol edip tekrar deneyin.", bannerYaz: true);
        };
        _watchdog.Start();
    }

    /// <summary>
    /// The handler is async void, but args.Cancel is set before the first await, so the redirect is
    /// cancelled before the bank's success or failure page can load.
    /// </summary>
    private async void CoreWebView2_NavigationStarting(
        Microsoft.Web.WebView2.Core.CoreWebView2 sender,
        Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs args)
    {
        if (_oturum is null || _sonucIslendi)
        {
            return;
        }
        var uri = args.Uri ?? string.Empty;

        // Banka doğrulamadan sonra tarayıcıyı Başarılı/Hata URL'lerine yollar.
        if (uri.StartsWith(_oturum.BasariUrl, StringComparison.OrdinalIgnoreCase) ||
            uri.StartsWith(_oturum.HataUrl, StringComparison.OrdinalIgnoreCase))
        {
            // The result is marked as handled before awaiting, so events raised while the query
            // runs are ignored.
            SonucIsleniyor();
            args.Cancel = true;
            await DurumSorgulaAsync();
            return;
        }

        // Yalnız http(s) navigasyonları izlenir.
        if (uri.StartsWith("http", StringComparison.OrdinalIgnoreCase))
        {
            // The "http" prefix also covers https.
            _agNavigasyonlari.Add(args.NavigationId);
        }
    }

    private void CoreWebView2_DOMContentLoaded(
        Microsoft.Web.WebView2.Core.CoreWebView2 sender,
        Microsoft.Web.WebView2.Core.CoreWebView2DOMContentLoadedEventArgs args)
    {
        if (_sonucIslendi)
        {
            return;
        }
        // Yalnız izlenen bir http navigasyonu banka sayfasının açıldığını gösterir.
        if (!_agNavigasyonlari.Contains(args.NavigationId))
        {
            return;
        }
        // A tracked page reaching DOMContentLoaded counts as opened even before its navigation
        // completes.
        BankaSayfasiAcildi();
    }

    private async void CoreWebView2_NavigationCompleted(
        Microsoft.Web.WebView2.Core.CoreWebView2 sender,
        Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs args)
    {
        if (_sonucIslendi)
        {
            return;
        }
        // Yalnız izlenen http navigasyonları değerlendirilir.
        if (!_agNavigasyonlari.Remove(args.NavigationId))
        {
            return;
        }
        if (args.IsSuccess)
        {
            BankaSayfasiAcildi();
            return;
        }
        // A failed load after the bank page had opened may follow a completed authentication, so
        // the server is queried. A failure before that point means no authentication took place,
        // so an error is shown directly.
        SonucIsleniyor();
        if (_bankaSayfasiAcildi)
        {
            await DurumSorgulaAsync();
            return;
        }
        await HataGosterAsync("Banka Sayfasına Ulaşılamadı", $"Bankanın 3D doğrulama sayfası yüklenemedi ({args.WebErrorStatus}); ödeme alınmadı.\n\nİnternet bağlantınızı kontrol edip tekrar deneyin.", bannerYaz: true);
    }

    /// <summary>
    /// Also disables the cancel button, so the user cannot start a second status query while one is
    /// running.
    /// </summary>
    private void SonucIsleniyor()
    {
        _sonucIslendi = true;
        _watchdog?.Stop();
        IptalDugmesi.IsEnabled = false;
    }

    private void BankaSayfasiAcildi()
    {
        // The early return makes repeated calls harmless. Stopping the watchdog means the
        // 30-second timeout can no longer fire.
        if (_bankaSayfasiAcildi)
        {
            return;
        }
        _bankaSayfasiAcildi = true;
        _watchdog?.Stop();
        Spinner.IsActive = false;
        DurumLabel.Text = "Banka doğrulama sayfası açıldı — işlemi bankanın ekranından tamamlayın.";
    }

    private async void CoreWebView2_ProcessFailed(
        Microsoft.Web.WebView2.Core.CoreWebView2 sender,
        Microsoft.Web.WebView2.Core.CoreWebView2ProcessFailedEventArgs args)
    {
        if (_sonucIslendi)
        {
            return;
        }
        // A crashed browser process leads to no status query; the user is told to check the
        // receipts.
        SonucIsleniyor();
        await HataGosterAsync("Banka Sayfası Kapandı", $"Banka sayfasını gösteren bileşen beklenmedik şekilde kapandı ({args.ProcessFailedKind}).\n\nÖdemenin geçip geçmediğini \"Makbuzlarım\" sekmesinden kontrol edin.", bannerYaz: true);
    }

    /// <summary>
    /// Nihai sonuç sunucudan sorgulanır; bankanın yönlendirmesi yalnızca sorguyu tetikler.
    /// </summary>
    private async Task DurumSorgulaAsync(bool kullaniciIptali = false)
    {
        if (_oturum is null)
        {
            return;
        }
        DurumLabel.Text = "Banka cevabı bekleniyor…";
        Spinner.IsActive = true;

        var pos = App.Services.GetRequiredService<IPosService>();
        string? sorguHatasi = null;

        // Sonuç beklemede kaldıkça birkaç kez aralıklı sorgulanır.
        PosOdemeDurumSorgu? son = null;
        // The loop stops early on the first result that is not Bekliyor3D. A null or pending
        // result, or an exception, leads to another try. For example, if the first result is
        // pending and the second is final, the loop ends at i = 1 after one 1000 ms delay.
        for (var i = 0; i < SorguDenemeSayisi; i++)
        {
            if (i > 0)
            {
                await Task.Delay(SorguAraligiMs);
            }
            try
            {
                son = await pos.OdemeDurumSorgulaAsync(_oturum.OrderId);
                // Clearing the error on every response means sorguHatasi ends up non-null only if
                // the most recent attempt threw. In that case son still holds the last response
                // received, if any.
                sorguHatasi = null;
                if (son is not null && son.Durum != PosDurum.Bekliyor3D)
                {
                    break;
                }
            }
            catch (Exception ex)
            {
                sorguHatasi = PosHataMesaji.Cevir(ex).Ileti;
            }
        }

        Spinner.IsActive = false;
        // Only BasariliMi decides success, whatever the value of Durum.
        if (son is not null && son.BasariliMi)
        {
            await BasariGosterAsync(son);
            return;
        }
        // Kullanıcı iptal etti ve sonuç hâlâ beklemedeyse ödeme alınmamış olarak gösterilir.
        if (kullaniciIptali && son?.Durum == PosDurum.Bekliyor3D)
        {
            await HataGosterAsync("İşlem İptal Edildi", "Banka doğrulaması tamamlanmadığı için ödeme alınmadı.\n\nİşlem No: " + _oturum.OrderId, bannerYaz: false);
            return;
        }
        // Three outcomes: no response at all shows the query error; a result still pending shows
        // "not yet known"; any other status uses the title from BasarisizBaslik and the server
        // message, or a default text when the message is blank.
        var (baslik, mesaj) = son is not null
            ? son.Durum switch
            {
                PosDurum.Bekliyor3D => ("Sonuç Henüz Belli Değil", "Bankanın nihai cevabı henüz kaydedilmedi."),
                _ => (PosDurum.BasarisizBaslik(son.Durum), string.IsNullOrWhiteSpace(son.Mesaj) ? "Ödeme tamamlanamadı." : son.Mesaj)
            }
            : ("Sonuç Alınamadı", "Banka dönüşü alındı ancak ödeme durumu sorgulanamadı: " + (sorguHatasi ?? "bilinmeyen hata") + ".");
        await HataGosterAsync(baslik, mesaj + "\n\nİşlem No: " + _oturum.OrderId + "\n\nÖdemenin geçip geçmediğini \"Makbuzlarım\" sekmesinden kontrol edin.");
    }

    private async Task BasariGosterAsync(PosOdemeDurumSorgu sonuc)
    {
        if (_dialogAcik)
        {
            return;
        }
        _dialogAcik = true;
        // Task.Yield defers the rest of the method, so the calling event handler's synchronous
        // part returns before Temizle closes the WebView2.
        await Task.Yield();

        Temizle();
        Spinner.IsActive = false;
        DurumLabel.Text = "Ödemeniz alındı.";
        // Sets the success flag on the shared result state before the dialog is shown.
        App.Services.GetRequiredService<IPos3dSonucState>().BasariliOdeme = true;

        var icerik = new StackPanel { Spacing = 6 };
        icerik.Children.Add(new TextBlock { Text = Bicim.Tl(sonuc.Tutar), Style = (Style)Microsoft.UI.Xaml.Application.Current.Resources["SubtitleTextBlockStyle"] });
        // Taksit 2 or more shows the number of installments; any other value shows "Tek çekim".
        icerik.Children.Add(new TextBlock { Text = sonuc.Taksit > 1 ? $"{sonuc.Taksit} taksit" : "Tek çekim", Foreground = TemaFircalari.Coz("TextFillColorSecondaryBrush") });
        icerik.Children.Add(new TextBlock
        {
            Text = "Tahsilat makbuzunuz otomatik olarak oluşturuldu; \"Makbuzlarım\" sekmesinden görebilirsiniz.",
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 6, 0, 0)
        });
        // Null or empty values leave out the approval-code line; the card line below works the
        // same way.
        if (sonuc.BankaAuthCode is { Length: > 0 } onayKodu)
        {
            icerik.Children.Add(MetaSatir("Onay Kodu", onayKodu));
        }
        if (sonuc.KartSon4 is { Length: > 0 } son4)
        {
            icerik.Children.Add(MetaSatir("Kart", $"•••• {son4}"));
        }
        icerik.Children.Add(MetaSatir("İşlem No", sonuc.OrderId));

        try
        {
            await DiyalogStili.Hazirla(new ContentDialog
            {
                Title = "Ödemeniz Alındı",
                Content = icerik,
                CloseButtonText = "Tamam",
            }, XamlRoot).ShowAsync();
        }
        catch (Exception)
        {
            // Diyalog gösterilemese de sayfadan geri dönülür.
        }
        // The page navigates back whether the dialog closed normally or threw.
        GeriDon();
    }

    private static TextBlock MetaSatir(string etiket, string deger) => new()
    {
        Text = $"{etiket}: {deger}",
        FontSize = 12,
        Foreground = TemaFircalari.Coz("TextFillColorSecondaryBrush"),
    };

    private async Task HataGosterAsync(string baslik, string mesaj, bool bannerYaz = true)
    {
        if (_dialogAcik)
        {
            return;
        }
        _dialogAcik = true;
        await Task.Yield();
        Temizle();
        Spinner.IsActive = false;
        DurumLabel.Text = baslik;
        if (bannerYaz)
        {
            // Stores "title: message" in the shared state. The user-cancel path passes false, so
            // that outcome leaves no banner.
            App.Services.GetRequiredService<IPos3dSonucState>().BekleyenHata = $"{baslik}: {mesaj}";
        }
        try
        {
            await DiyalogStili.Hazirla(new ContentDialog
            {
                Title = baslik,
                Content = new TextBlock { Text = mesaj, TextWrapping = TextWrapping.Wrap },
                CloseButtonText = "Kapat",
            }, XamlRoot).ShowAsync();
        }
        catch (Exception)
        {
            // Diyalog gösterilemese de sayfadan geri dönülür.
        }
        GeriDon();
    }

    /// <summary>
    /// After a result is handled, cancel only goes back. Before the bank page opens, it goes back
    /// without querying. After the page opens, it queries the server so that a payment that has
    /// already gone through is still reported.
    /// </summary>
    private async void Iptal_Click(object sender, RoutedEventArgs e)
    {
        if (_sonucIslendi)
        {
            GeriDon();
            return;
        }
        SonucIsleniyor();
        // Banka sayfası hiç açılmadıysa 3D doğrulama yapılmamıştır; sorguya gerek yoktur.
        if (!_bankaSayfasiAcildi)
        {
            GeriDon();
            return;
        }
        await DurumSorgulaAsync(kullaniciIptali: true);
    }

    private void GeriDon()
    {
        Temizle();
        var nav = App.Services.GetRequiredService<INavigationService>();
        // If there is no page to go back to, the app opens KartOdemePage and clears the navigation
        // stack.
        if (!nav.GoBack())
        {
            nav.NavigateAndClearStack<KartOdemePage>();
        }
    }
}
