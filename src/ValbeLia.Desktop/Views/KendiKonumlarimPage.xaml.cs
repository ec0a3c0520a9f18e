/*
 * Shows the customer's own saved locations and lets them add, delete, open on a map or copy each
 * one. The list is read from the injected IKendiBilgilerimStore when the page is built and kept in
 * an observable collection. Every add or delete changes that collection first, then writes the
 * whole list back to the store and updates which panels are visible.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Müşterinin kendi adresleri.
/// </summary>
public sealed partial class KendiKonumlarimPage : Page
{
    public ObservableCollection<KendiKonum> Konumlar { get; }

    /// <summary>
    /// Resolved in the field initializer, which runs before the constructor body, so the
    /// constructor can already read locations from the store.
    /// </summary>
    private readonly IKendiBilgilerimStore _depo =
        App.Services.GetRequiredService<IKendiBilgilerimStore>();

    public KendiKonumlarimPage()
    {
        Konumlar = new ObservableCollection<KendiKonum>(_depo.KonumlariOku());
        InitializeComponent();

        // Runs after InitializeComponent because it sets the visibility of named XAML elements
        // that only exist once that call has run.
        DurumuTazele();
    }

    private void DurumuTazele()
    {
        // An empty list shows only BosDurum; for example, deleting the last location brings Count
        // to 0 and hides both the header strip and the list.
        var varMi = Konumlar.Count > 0;
        BaslikSeridi.Visibility = varMi ? Visibility.Visible : Visibility.Collapsed;
        Liste.Visibility = varMi ? Visibility.Visible : Visibility.Collapsed;
        BosDurum.Visibility = varMi ? Visibility.Collapsed : Visibility.Visible;
    }

    private void Kaydet()
    {
        // Writes a copy of the entire collection each time, not just the changed item; the refresh
        // follows because Count may have crossed zero.
        _depo.KonumlariYaz([.. Konumlar]);
        DurumuTazele();
    }

    private async void Ekle_Click(object _, RoutedEventArgs e)
    {
        var ad = new TextBox { Header = "Ad", PlaceholderText = "Merkez Mağaza" };
        var adres = new TextBox
        {
            Header = "Adres",
            AcceptsReturn = true,
            TextWrapping = TextWrapping.Wrap,
            Height = 72,
            Margin = new Thickness(0, 12, 0, 0),
        };
        var panel = new StackPanel();
        panel.Children.Add(ad);
        panel.Children.Add(adres);

        var dialog = DiyalogStili.Hazirla(new ContentDialog
        {
            Title = "Konum Ekle",
            Content = panel,
            PrimaryButtonText = "Ekle",
            CloseButtonText = "Vazgeç",
            DefaultButton = ContentDialogButton.Primary,
            IsPrimaryButtonEnabled = false,
        }, XamlRoot);
        // The Add button starts disabled and is rechecked on every text change in either box, so a
        // name of only spaces keeps it disabled.
        TextChangedEventHandler dogrula = (_, _) =>
            dialog.IsPrimaryButtonEnabled =
                !string.IsNullOrWhiteSpace(ad.Text) && !string.IsNullOrWhiteSpace(adres.Text);
        ad.TextChanged += dogrula;
        adres.TextChanged += dogrula;

        if (await dialog.ShowAsync() != ContentDialogResult.Primary)
            return;

        // Leading and trailing whitespace is trimmed before the new location is stored.
        Konumlar.Add(new KendiKonum(ad.Text.Trim(), adres.Text.Trim()));
        Kaydet();
    }

    private async void Sil_Click(object sender, RoutedEventArgs e)
    {
        // The row's button carries its KendiKonum in Tag; any other sender is ignored.
        if (sender is not Button { Tag: KendiKonum konum })
            return;

        // Cancel is the default button here, so pressing Enter does not delete.
        var dialog = DiyalogStili.Hazirla(new ContentDialog
        {
            Title = "Konum silinsin mi?",
            Content = new TextBlock
            {
                Text = $"\"{konum.Ad}\" listenizden kaldırılacak.",
                TextWrapping = TextWrapping.Wrap,
            },
            PrimaryButtonText = "Sil",
            CloseButtonText = "Vazgeç",
            DefaultButton = ContentDialogButton.Close,
        }, XamlRoot);

        if (await dialog.ShowAsync() != ContentDialogResult.Primary)
            return;

        Konumlar.Remove(konum);
        Kaydet();
    }

    private void Harita_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: KendiKonum konum })
            return;
        // The map search uses only the address, not the name.
        Paylasim.HaritadaAc(Paylasim.HaritaAramaUrl(konum.Adres));
    }

    private void Kopyala_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { Tag: KendiKonum konum })
            return;

        // Copies three lines: name, address and the map search URL.
        Paylasim.PanoyaKopyala(string.Join(Environment.NewLine, konum.Ad, konum.Adres, Paylasim.HaritaAramaUrl(konum.Adres)));
        KopyalandiBildirimi.IsOpen = true;
    }

    private void Geri_Click(object _, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // With no back history, it goes to HomePage and clears the stack.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>(null);
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // The check with IslemId.Konum runs on every navigation to this page.
        YetkiKapisi.Kapali(IslemId.Konum, "Konumlarım");
    }
}
