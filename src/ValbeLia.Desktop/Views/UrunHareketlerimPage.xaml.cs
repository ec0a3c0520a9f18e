/*
 * Shows the user's product movements grouped by product, using a view model taken from the app's
 * service container. On arrival the page checks a permission gate, loads the data, then shows a
 * first-use hint on the repeat-order button. Leaving the page cancels pending load and refresh
 * commands. A group's button opens the order page with that group's basket request.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using Windows.System;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

/// <summary>Ürün Hareketlerim: hareketler ürün gruplarına ayrılmış olarak listelenir.</summary>
public sealed partial class UrunHareketlerimPage : Page
{
    public UrunHareketlerimViewModel ViewModel { get; }

    public UrunHareketlerimPage()
    {
        // The view model is set before InitializeComponent because the property has no setter to
        // announce a later change.
        ViewModel = App.Services.GetRequiredService<UrunHareketlerimViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // When the gate returns true the page stops here and loads nothing.
        if (Services.YetkiKapisi.Kapali(ValbeLia.Core.Auth.IslemId.StokHareket, "Ürün Hareketlerim"))
            return;
        // Loading is awaited first so that ListeVar reflects the loaded list when the hint decides
        // whether to show.
        await ViewModel.LoadCommand.ExecuteAsync(null);

        await ValbeLia.Desktop.Controls.IlkKullanimIpucu.GosterAsync(
            TekrarSiparisIpucu,
            "hint_urun_tekrar_siparis",
            ViewModel.ListeVar,
            ValbeLia.Desktop.Controls.IlkKullanimIpucu.AdaGoreBul(this, "TekrarSiparisDugmesi"));
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Both commands are cancelled so that work still running stops once the user leaves.
        ViewModel.LoadCommand.Cancel();
        ViewModel.YenileCommand.Cancel();
    }

    private void AramayiTemizle_Click(object sender, RoutedEventArgs e) => ViewModel.AramayiTemizle();

    // Grup satırındaki butonun Tag'i ürün grubunun görünümünü taşır
    private void TekrarSiparis_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: UrunGrubuGorunum grup }) return;
        // Clicks on groups without a repeat-order option are ignored.
        if (!grup.TekrarSiparisVar) return;
        App.Services.GetRequiredService<INavigationService>().Navigate<SiparisVerPage>(
            new SiparisVerArg([grup.SepetIstegi]));
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // When there is no back history, the home page opens with the stack cleared.
        if (!nav.GoBack()) nav.NavigateAndClearStack<HomePage>();
    }
}
