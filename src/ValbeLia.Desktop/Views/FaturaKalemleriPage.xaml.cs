/*
 * Shows one invoice's line items and opens that invoice's PDF in the in-app viewer. On navigation
 * the page hands the invoice id, date and document number to the view model and runs its load
 * command, and it skips the load when returning to the invoice already loaded. Row images are
 * fetched lazily as list containers are shown. The PDF handler uses the _pdfYukleniyor flag and
 * the button state to block overlapping downloads, and it reports failures in a dialog.
 */
using System;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Bir faturanın kalemlerini gösteren ekran.
/// </summary>
public sealed partial class FaturaKalemleriPage : Page
{
    /// <summary>
    /// Set before the first await in Pdf_Click, so a second click during a download returns at once
    /// instead of starting another request.
    /// </summary>
    private bool _pdfYukleniyor;

    public FaturaKalemleriViewModel ViewModel { get; }

    public FaturaKalemleriPage()       
    {
        ViewModel = App.Services.GetRequiredService<FaturaKalemleriViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        if (e.Parameter is not FaturaKalemleriArg arg)
            return;

        // Aynı fatura için geri dönüldüyse API'ye yeniden gitmiyorum
        if (ViewModel.VeriYuklendi && ViewModel.FaturaGuid == arg.FaturaGuid)
            return;

        ViewModel.Hazirla(arg.FaturaGuid, arg.Tarih, arg.BelgeNo);

        // Awaited so that the hint below reads VeriYuklendi and OrijinalMi after loading has
        // finished.
        await ViewModel.LoadCommand.ExecuteAsync(null);

        // The hint is shown only when loading succeeded and the invoice is an original, since only
        // then does the button download the original.
        await IlkKullanimIpucu.GosterAsync(OrijinalIpucu,
            "hint_fatura_orijinal_indir",
            ViewModel.VeriYuklendi && ViewModel.OrijinalMi);
    }

    /// <summary>
    /// Kalemin resmi, satır ilk kez görünür olduğunda stok resim deposundan yükleniyor.
    /// </summary>
    private async void KalemKabiDegisti(ListViewBase sender,
        ContainerContentChangingEventArgs args)
    {
        // Geri dönüştürülmeyi bekleyen kap: artık bu kaleme ait değil.
        if (args.InRecycleQueue)
            return;

        if (args.Item is not FaturaSatirGorunum satir)
            return;

        // Skips rows whose image is already set or cannot be requested, so reusing a container for
        // the same item fetches nothing again.
        if (satir.Resim is not null || !satir.ResimIstenebilir)
            return;

        satir.Resim = await App.Services.GetRequiredService<StokResimDeposu>()
            .ResimAsync(satir.Kalem.StokKodu, satir.Kalem.ResimDamga);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Cancels a load still in flight when the user leaves the page.
        ViewModel.LoadCommand.Cancel();
    }

    /// <summary>
    /// Faturanın PDF'ini (orijinalse orijinal faturayı) indirip uygulama içindeki
    /// görüntüleyicide açıyorum.
    /// </summary>
    private async void Pdf_Click(object sender, RoutedEventArgs e)
    {
        if (_pdfYukleniyor)
            return;

        var faturaGuid = ViewModel.FaturaGuid;
        if (faturaGuid is null)
            return;

        // Read once before any await, so the download call, title, file name and error texts all
        // use the same value.
        var orijinal = ViewModel.OrijinalMi;

        _pdfYukleniyor = true;
        PdfDugmesi.IsEnabled = false;
        PdfIkonuDegistir(iniyor: true);

        try
        {
            var faturaService = App.Services.GetRequiredService<ValbeLia.Core.Abstractions.IFaturaService>();

            var veri = orijinal
                ? await faturaService.GetOrijinalAsync(faturaGuid)
                : await faturaService.GetPdfAsync(faturaGuid);

            // A null or empty document number counts as missing; for example, an empty string
            // gives the file name "fatura_" followed by the invoice GUID.
            var belge = ViewModel.BelgeNo is { Length: > 0 } no ? no : null;
            var dosyaAdi = belge is not null
                ? TemizAd(belge)
                : $"fatura_{faturaGuid}";

            App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>()
                .Navigate<PdfGoruntulePage>(new PdfGoruntuleArg(
                    Baslik: orijinal ? "Orijinal Fatura" : belge ?? "Fatura",
                    YerelDosyaYolu: null,
                    Bytes: veri,
                    DosyaAdi: orijinal ? $"Orijinal {dosyaAdi}" : dosyaAdi,
                    SonSayfa: false));
        }
        catch (Exception ex)
        {
            // Only the non-original PDF maps 404 and 422 to specific texts; every other code, and
            // every failure on the original, uses the general API message.
            var mesaj = orijinal
                ? ApiHata.Mesaj(ex)
                : ApiHata.Kod(ex) switch
                {
                    System.Net.HttpStatusCode.NotFound => "Faturanın PDF'i bulunamadı.",
                    System.Net.HttpStatusCode.UnprocessableEntity => "Bu fatura türünün PDF çıktısı yok.",
                    _ => ApiHata.Mesaj(ex)
                };

            var dialog = new ContentDialog
            {
                Title = orijinal ? "Orijinal fatura açılamadı" : "PDF açılamadı",
                Content = new TextBlock { Text = mesaj, TextWrapping = TextWrapping.Wrap },
                CloseButtonText = "Kapat"
            };
            await DiyalogStili.Hazirla(dialog, XamlRoot).ShowAsync();
        }
        finally
        {
            _pdfYukleniyor = false;
            // Re-enabled only if the invoice data is loaded, not unconditionally.
            PdfDugmesi.IsEnabled = ViewModel.VeriYuklendi;
            PdfIkonuDegistir(iniyor: false);
        }
    }

    /// <summary>
    /// İndirme sürerken düğmedeki ikonun yerine spinner gösteriliyor.
    /// </summary>
    private void PdfIkonuDegistir(bool iniyor)
    {
        PdfSpinner.IsActive = iniyor;
        PdfSpinner.Visibility = iniyor ? Visibility.Visible : Visibility.Collapsed;
        PdfIkon.Visibility = iniyor ? Visibility.Collapsed : Visibility.Visible;
    }

    private static string TemizAd(string ad)
    {
        // Each character not allowed in file names becomes an underscore, so the length is kept;
        // for example, "A/12" becomes "A_12".
        foreach (var ch in Path.GetInvalidFileNameChars())
            ad = ad.Replace(ch, '_');
        return ad;
    }

    private void AramayiTemizle_Click(object sender, RoutedEventArgs e)
        => ViewModel.AramayiTemizle();

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // With no back history, goes to the home page and clears the stack instead.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>();
    }
}
