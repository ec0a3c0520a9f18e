/*
 * Code-behind for the offers page. It takes its view model from the app's service container and
 * checks a permission before loading. List clicks, refresh, search clearing and a close key are
 * forwarded to view model commands. Leaving the page cancels any running commands. The cart
 * transfer turns the shown lines into order requests for the order page.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class TekliflerimPage : Page
{
    public TekliflerimViewModel ViewModel { get; }

    public TekliflerimPage()
    {
        // Assigned before InitializeComponent so the view model already exists when the markup is
        // loaded.
        ViewModel = App.Services.GetRequiredService<TekliflerimViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (YetkiKapisi.Kapali(ValbeLia.Core.Auth.IslemId.Siparis, "Tekliflerim")) return;
        // Only a fresh navigation loads data, so returning by back or forward keeps the list as it
        // was.
        if (e.NavigationMode != NavigationMode.New) return;
        await ViewModel.LoadCommand.ExecuteAsync(null);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Cancels running loads so they stop once the page is left.
        ViewModel.LoadCommand.Cancel();
        ViewModel.YenileCommand.Cancel();
        ViewModel.TeklifSecCommand.Cancel();
    }

    private async void Teklif_Click(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not TeklifSatir satir)
            return;
        // Rows marked not clickable are ignored.
        if (!satir.Tiklanabilir)
            return;
        await ViewModel.TeklifSecCommand.ExecuteAsync(satir);
    }

    private void Kapat_Invoked(KeyboardAccelerator sender, KeyboardAcceleratorInvokedEventArgs args)
    {
        if (!ViewModel.DetayAcik)
            return;
        ViewModel.DetayiKapatCommand.Execute(null);
        // Left unhandled when no detail is open, so the key can still reach other handlers.
        args.Handled = true;
    }

    private async void Yenile_Click(object sender, RoutedEventArgs e)
        => await ViewModel.YenileCommand.ExecuteAsync(null);

    /// <summary>Arama kutusunu temizler.</summary>
    private void AramayiTemizle_Click(object sender, RoutedEventArgs e)
        => ViewModel.AramayiTemizle();

    /// <summary>Seçili teklifin kalemlerini sepete aktarır.</summary>
    private void SepeteAktar_Click(object sender, RoutedEventArgs e)
    {
        // Each line becomes one request with its stock code and quantity, so three lines give
        // three requests.
        var istekler = ViewModel.Kalemler.Select(k =>
            new ValbeLia.Core.Models.SepetIstegi(k.Kaynak.StokKod, k.Kaynak.Miktar)).ToList();
        if (istekler.Count == 0)
            return;

        App.Services.GetRequiredService<INavigationService>()
            .Navigate<SiparisVerPage>(new SiparisVerArg(istekler));
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // When there is no back entry, the app goes to the home page and clears the history.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>();
    }
}
