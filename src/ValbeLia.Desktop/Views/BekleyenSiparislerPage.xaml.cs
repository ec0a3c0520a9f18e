/*
 * Code-behind for a page that lists a customer's pending order lines and lets the user cancel a
 * line, export the visible lines as a PDF, or go back. The constructor takes the view model from
 * the app's service container and subscribes to its IptalIstendi event. A cancel request from a
 * row then runs through a confirmation dialog, IptalEtAsync and a result dialog. The list loads
 * only on fresh navigation, after the permission gate passes, and leaving the page cancels a
 * running load. Two flags stop a second cancel or PDF export from starting while one is still
 * awaiting.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Bekleyen Siparişlerim. Satırdaki "İptal Et" düğmesinden ViewModel'e gelen
/// iptal isteği burada onay alıp yürütülür. Listenin kendisi sadece okuma;
/// yazma yalnız bu düğmeden geçer.
/// </summary>
public sealed partial class BekleyenSiparislerPage : Page
{
    private bool _pdfYukleniyor;
    private bool _iptalSuruyor;

    public BekleyenSiparisViewModel ViewModel { get; }

    public BekleyenSiparislerPage()
    {
        ViewModel = App.Services.GetRequiredService<BekleyenSiparisViewModel>();
        InitializeComponent();

        ViewModel.IptalIstendi += IptalIstendi;
        // Unsubscribing on Unloaded means the view model's event no longer calls into this page
        // once it is unloaded.
        Unloaded += delegate { ViewModel.IptalIstendi -= IptalIstendi; };
    }

    /// <summary>
    /// Satırdaki düğme: önce "şunu iptal edeyim mi?" onay kutusu, onaylanırsa
    /// asıl işlem. Sonuç ayrı bir diyalogla bildirilir.
    /// </summary>
    private async void IptalIstendi(object? gonderen, Core.Models.BekleyenSiparis satir)
    {
        // The flag is checked and set before the first await, so another click during the dialogs
        // or the request returns at once. The finally block clears it even when the user declines.
        if (_iptalSuruyor) return;
        _iptalSuruyor = true;
        try
        {
            // The name shown falls back from the line's name to its code, then to the generic "Bu
            // kalem".
            var urunAdi = satir.StokIsim ?? satir.StokKodu ?? "Bu kalem";
            var onay = await Controls.DiyalogStili.Hazirla(new ContentDialog
            {
                Title = "Kalemi iptal et",
                Content = new TextBlock
                {
                    Text = $"\"{urunAdi}\" kaleminin bekleyen miktarı iptal edilecek.{Environment.NewLine}{Environment.NewLine}"
                        + "Bu işlemi kendiniz geri alamazsınız; iptali geri açmak için müşteri temsilcinizle görüşmeniz gerekir.",
                    TextWrapping = TextWrapping.Wrap,
                },
                PrimaryButtonText = "İptal Et",
                CloseButtonText = "Vazgeç",
                DefaultButton = ContentDialogButton.Close,
            }, XamlRoot).ShowAsync();
            // Any result other than the primary button ends here without calling the view model.
            // Because Vazgeç is the default button, pressing Enter also lands here.
            if (onay != ContentDialogResult.Primary) return;

            string baslik;
            string mesaj;
            try
            {
                var sonuc = await ViewModel.IptalEtAsync(satir);
                // A positive result counts as success. Zero or less means the line was no longer
                // cancellable, for example because it was shipped or closed in the meantime.
                if (sonuc > 0)
                {
                    baslik = "Kalem iptal edildi";
                    mesaj = "Bekleyen miktar kapatıldı ve liste güncellendi.";
                }
                else
                {
                    baslik = "Kalem iptal edilemedi";
                    mesaj = "Bu kalem artık iptal edilebilir durumda değil — arada sevk edilmiş ya da kapatılmış olabilir. Liste güncellendi.";
                }
            }
            catch (Exception ex)
            {
                baslik = "Kalem iptal edilemedi";
                // A failed request is turned into a user-facing text, and the same result dialog
                // reports it.
                mesaj = ApiHata.Mesaj(ex);
            }

            await Controls.DiyalogStili.Hazirla(new ContentDialog
            {
                Title = baslik,
                Content = new TextBlock { Text = mesaj, TextWrapping = TextWrapping.Wrap },
                CloseButtonText = "Tamam",
            }, XamlRoot).ShowAsync();
        }
        finally
        {
            _iptalSuruyor = false;
        }
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (YetkiKapisi.Kapali(IslemId.BekleyenSiparis, "Bekleyen Siparişlerim"))
            return;
        // Back and forward navigation keep the list already loaded. Only NavigationMode.New loads
        // again, and only after the permission gate has let the user through.
        if (e.NavigationMode != NavigationMode.New) return;
        await ViewModel.LoadCommand.ExecuteAsync(null);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Leaving the page cancels a load that is still in progress.
        ViewModel.LoadCommand.Cancel();
    }

    private void AramayiTemizle_Click(object sender, RoutedEventArgs e)
        => ViewModel.AramayiTemizle();

    /// <summary>
    /// PDF: görünen satırların o anki listesi alınır, belge arka planda
    /// üretilir ve görüntüleyici sayfasına geçilir.
    /// </summary>
    private async void Pdf_Click(object sender, RoutedEventArgs e)
    {
        // Nothing happens while an export is running, when no customer is set, or when the
        // filtered list is empty.
        if (_pdfYukleniyor) return;
        var cari = ViewModel.PdfCarisi;
        if (cari == null) return;
        var satirlar = ViewModel.GorunenKaynaklar();
        if (satirlar.Count == 0) return;

        _pdfYukleniyor = true;
        // The button stays disabled for the whole export. The finally block re-enables it from
        // ViewModel.PdfVar, not simply to true.
        PdfDugmesi.IsEnabled = false;
        try
        {
            var unvan = cari.CariUnvan ?? cari.CariKodu ?? string.Empty;
            var musteriLogo = await App.Services.GetRequiredService<Services.MusteriLogoDeposu>()
                .BelgeLogosuAsync(MusteriLogoDeposu.BelgeHedefAlan, MusteriLogoDeposu.BelgeMaxGenislik, MusteriLogoDeposu.BelgeMaxYukseklik);
            // The PDF is built on the thread pool so the UI thread stays responsive. It uses the
            // snapshot of rows taken before the await.
            var bytes = await Task.Run(() => BekleyenSiparisPdf.Uret(
                unvan, satirlar, musteriLogo));
            App.Services.GetRequiredService<Services.INavigationService>().Navigate<PdfGoruntulePage>(
                new Models.PdfGoruntuleArg("Bekleyen Siparişler", null,
                    bytes, $"BekleyenSiparisler-{TemizAd(cari.CariKodu ?? "cari")}"));
        }
        catch (Exception ex)
        {
            await Controls.DiyalogStili.Hazirla(new ContentDialog
            {
                Title = "PDF oluşturulamadı",
                Content = new TextBlock { Text = ex.Message, TextWrapping = TextWrapping.Wrap },
                CloseButtonText = "Kapat",
            }, XamlRoot).ShowAsync();
        }
        finally
        {
            _pdfYukleniyor = false;
            PdfDugmesi.IsEnabled = ViewModel.PdfVar;
        }
    }

    private static string TemizAd(string ad)
    {
        // Each character invalid in a file name becomes an underscore, so a customer code "A/B"
        // gives "BekleyenSiparisler-A_B" on Windows.
        foreach (var c in Path.GetInvalidFileNameChars()) ad = ad.Replace(c, '_');
        return ad;
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<Services.INavigationService>();
        // When there is no page to go back to, HomePage opens and the navigation stack is cleared.
        if (!nav.GoBack()) nav.NavigateAndClearStack<HomePage>();
    }
}
