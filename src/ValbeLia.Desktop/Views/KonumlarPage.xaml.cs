/*
 * Shows a fixed list of four locations and lets the user open each one on a map or copy its text.
 * The constructor binds the static list to the list control. The map and copy handlers read a
 * string from the clicked button's Tag and pass it to Paylasim, and copying also opens a
 * notification. On each navigation to the page, YetkiKapisi.Kapali is called with the Konum
 * operation id and the page title.
 */
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Konumlarımız — firmanın fiziksel konumları. Her konum, haritada açma ve
/// kopyalama bağlantıları ile birlikte listelenir.
///
/// Adresler konum listesinde sabit tutulur; harita ve kopyala düğmeleri
/// ilgili konumun alanlarını kullanır.
/// </summary>
public sealed partial class KonumlarPage : Page
{
    /// <summary>Konum listesi.</summary>
    private static readonly IReadOnlyList<LorrelinKonum> Konumlar = new[]
    {
        new LorrelinKonum(
            "Merkez Ofis",
            "Örnek Mah. 1001. Sk. No:1",
            59407,
            "LorrelinGreen",
            "LorrelinGreenSoft",
            37.810444,
            29.096222),
        new LorrelinKonum(
            "Gümüşçay Showroom",
            "Deneme Mah. Sanayi Cad. No:2",
            59327,
            "LorrelinBlue",
            "LorrelinBlueSoft",
            37.801371,
            29.06485),
        new LorrelinKonum(
            "Vitra Showroom",
            "Kavak Mah. Lale Cad. No:3",
            59327,
            "LorrelinAmber",
            "LorrelinAmberSoft",
            37.80572,
            29.071892),
        new LorrelinKonum(
            "Bien Seramik Depo",
            "Kavak Mah. 2000. Sk. No:4",
            59327,
            "LorrelinRed",
            "LorrelinRedSoft",
            37.809766,
            29.063991),
    };

    public KonumlarPage()
    {
        InitializeComponent();
        // The array is static, so every page instance binds the same list and it is not rebuilt on
        // each visit.
        KonumListesi.ItemsSource = Konumlar;
    }

    private void Harita_Click(object sender, RoutedEventArgs e)
    {
        // The pattern matches only a Button whose Tag is a string; any other sender, or a null or
        // non-string Tag, does nothing.
        if (sender is Button { Tag: string url })
            Paylasim.HaritadaAc(url);
    }

    private void Kopyala_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button { Tag: string metin })
        {
            Paylasim.PanoyaKopyala(metin);
            // The notification opens only after a matched Tag has been copied.
            KopyalandiBildirimi.IsOpen = true;
        }
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        // The service is resolved on each click, and GetRequiredService throws if it is not
        // registered.
        var nav = App.Services.GetRequiredService<INavigationService>();
        // If GoBack reports no back entry, it navigates to HomePage and clears the stack, so the
        // button still leaves the page.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>(null);
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // This runs on every arrival at the page, not only when it is first constructed.
        YetkiKapisi.Kapali(ValbeLia.Core.Auth.IslemId.Konum, "Konumlarımız");
    }
}
