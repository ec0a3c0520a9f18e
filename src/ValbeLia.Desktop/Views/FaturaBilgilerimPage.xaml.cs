/*
 * A WinUI page that gets its view model from the app's service container and loads it on arrival
 * unless the permission check reports the action closed. Leaving the page cancels that load.
 * Button handlers pass edit and cancel-edit to the view model and copy its shareable text to the
 * clipboard. Another handler renders the card to PNG on a worker thread and saves it through a
 * file picker. Back navigation falls back to the home page with a cleared stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Windows.Storage.Pickers;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

public sealed partial class FaturaBilgilerimPage : Page
{
    public FaturaBilgilerimViewModel ViewModel { get; }

    /// <summary>
    /// Set for the whole of Gorsel_Click so repeated clicks during a pending await are ignored.
    /// </summary>
    private bool _gorselUretiliyor;

    /// <summary>
    /// These three values go unchanged as the arguments to BelgeLogosuAsync.
    /// </summary>
    private const float LogoAlan = 37500f;
    private const float LogoMaxGenislik = 310f;
    private const float LogoMaxYukseklik = 130f;

    public FaturaBilgilerimPage()
    {
        ViewModel = App.Services.GetRequiredService<FaturaBilgilerimViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        if (YetkiKapisi.Kapali(IslemId.FaturaBilgi, "Fatura Bilgilerim"))
            return;

        await ViewModel.LoadCommand.ExecuteAsync(null);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Requests cancellation of a load still running from OnNavigatedTo.
        ViewModel.LoadCommand.Cancel();
    }

    private void Duzenle_Click(object sender, RoutedEventArgs e) => ViewModel.DuzenlemeyiAc();

    private void Vazgec_Click(object sender, RoutedEventArgs e) => ViewModel.DuzenlemedenVazgec();

    private void Kopyala_Click(object sender, RoutedEventArgs e)
    {
        Paylasim.PanoyaKopyala(ViewModel.PaylasilacakMetin);
        KopyalandiBildirimi.IsOpen = true;
    }

    /// <summary>Bilgi kartını paylaşılacak PNG'ye dönüştürür ve seçilen dosyaya
    /// kaydeder. Görsel üretimi arka planda yapılır.</summary>
    private async void Gorsel_Click(object sender, RoutedEventArgs e)
    {
        if (_gorselUretiliyor)
            return;

        _gorselUretiliyor = true;
        GorselDugmesi.IsEnabled = false;

        try
        {
            var logo = await App.Services.GetRequiredService<MusteriLogoDeposu>()
                .BelgeLogosuAsync(LogoAlan, LogoMaxGenislik, LogoMaxYukseklik);

            // Captured on the UI thread so the Task.Run render works on local copies instead of
            // reading the view model from a worker thread.
            var unvan = ViewModel.Unvan;
            var bilgi = ViewModel.Bilgi;
            var png = await Task.Run(() => KunyeKarti.Uret(unvan, bilgi, logo));
            // An empty array means nothing to save, so the picker is skipped; finally still
            // re-enables the button.
            if (png.Length == 0)
                return;

            var kayit = new FileSavePicker();
            // A desktop WinUI picker must be tied to the window handle before it is shown.
            WinRT.Interop.InitializeWithWindow.Initialize(kayit, App.WindowHandle);
            kayit.FileTypeChoices.Add("PNG görseli", new List<string> { ".png" });
            kayit.SuggestedFileName = "Fatura-Bilgilerim";

            var dosya = await kayit.PickSaveFileAsync();
            if (dosya is null)
                return;

            await File.WriteAllBytesAsync(dosya.Path, png);
        }
        catch (Exception ex)
        {
            var diyalog = new ContentDialog
            {
                Title = "Görsel oluşturulamadı",
                Content = new TextBlock { Text = ex.Message, TextWrapping = TextWrapping.Wrap },
                CloseButtonText = "Kapat"
            };
            // Any failure in logo loading, rendering, picking or writing surfaces here as its
            // exception message.
            await DiyalogStili.Hazirla(diyalog, XamlRoot).ShowAsync();
        }
        finally
        {
            _gorselUretiliyor = false;
            GorselDugmesi.IsEnabled = true;
        }
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var navigation = App.Services.GetRequiredService<INavigationService>();

        // GoBack returns false when there is no back entry, so the page instead goes home and
        // clears history.
        if (!navigation.GoBack())
            navigation.NavigateAndClearStack<HomePage>();
    }
}
