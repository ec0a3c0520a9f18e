/*
 * Shows, adds, deletes and copies the user's own IBANs. The list is read once from
 * IKendiBilgilerimStore into an observable collection that the XAML list binds to. Every add or
 * delete goes through Kaydet, which writes the whole collection back to the store and refreshes
 * which panels are visible. The copy actions build share text with the title of the first current
 * account, and arriving on the page passes the IBAN operation id to YetkiKapisi.Kapali.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Kendi IBAN'larımız. Liste, satır bazlı kopyala/sil, toplu kopyalama ve
/// bankaları yazarken öneren IBAN ekleme diyaloguyla birlikte buradadır.
/// </summary>
public sealed partial class KendiIbanlarimPage : Page
{
    /// <summary>
    /// Re-entrancy flag for the IBAN box: the TextChanging handler assigns Text itself, which
    /// raises TextChanging again, and while this is true that nested call returns before
    /// reformatting.
    /// </summary>
    private bool _ibanBicimYaziliyor;

    /// <summary>Buna bağlanan liste kutusu, mutasyonlarda kendi kendine görünür.</summary>
    public ObservableCollection<KendiIban> Ibanlar { get; }

    /// <summary>
    /// Resolved as a field initializer, so it exists before the constructor body reads the stored
    /// list from it.
    /// </summary>
    private readonly IKendiBilgilerimStore _depo =
        App.Services.GetRequiredService<IKendiBilgilerimStore>();

    public KendiIbanlarimPage()
    {
        Ibanlar = new ObservableCollection<KendiIban>(_depo.IbanlariOku());

        // DurumuTazele must run after InitializeComponent because it sets the visibility of named
        // XAML elements, which are only created there.
        InitializeComponent();
        DurumuTazele();
    }

    #region Gösterim

    /// <summary>Liste, boş durum ve toplu kopya düğmesi veriye göre gösterilir.</summary>
    private void DurumuTazele()
    {
        bool birVar = Ibanlar.Count > 0;
        ListeKatmani.Visibility = birVar ? Visibility.Visible : Visibility.Collapsed;
        BosDurum.Visibility = birVar ? Visibility.Collapsed : Visibility.Visible;
        TumunuKopyalaDugmesi.Visibility = birVar ? Visibility.Visible : Visibility.Collapsed;
    }

    #endregion
    #region Kayıt

    private void Kaydet()
    {
        // The whole list is written on every change as an array snapshot of the collection.
        // Visibility is then refreshed because the count may have just changed to or from zero.
        _depo.IbanlariYaz([.. Ibanlar]);
        DurumuTazele();
    }

    #endregion
    #region Ekleme ve Silme

    /// <summary>
    /// Yeni IBAN. Banka kutusu yazarken banka listesinden öneri sunar; IBAN
    /// yazıldıkça 4'lü gruplara biçimlenir ve 24 hane olunca doğrulanır.
    /// </summary>
    private async void Ekle_Click(object sender, RoutedEventArgs e)
    {
        var banka = new AutoSuggestBox
        {
            Header = "Banka",
            PlaceholderText = "Banka adı yazın ya da listeden seçin",
            ItemsSource = Bankalar.Liste,
            UpdateTextOnSelect = true
        };

        var iban = new TextBox
        {
            Header = "IBAN",
            PlaceholderText = Iban.Ipucu,
            Margin = new Thickness(0, 12, 0, 0)
        };

        var altYazi = new TextBlock
        {
            Style = (Style)Application.Current.Resources["CaptionTextBlockStyle"],
            Margin = new Thickness(0, 4, 0, 0)
        };

        var icerik = new StackPanel { Width = 360 };
        icerik.Children.Add(banka);
        icerik.Children.Add(iban);
        icerik.Children.Add(altYazi);

        // The Add button starts disabled. Only Denetle turns it on, once the input passes its
        // checks.
        var dialog = DiyalogStili.Hazirla(new ContentDialog
        {
            Title = "IBAN Ekle",
            Content = icerik,
            PrimaryButtonText = "Ekle",
            CloseButtonText = "Vazgeç",
            DefaultButton = ContentDialogButton.Primary,
            IsPrimaryButtonEnabled = false
        }, XamlRoot);

        // The caption shows a digit count such as "10/Hane". An error is reported only when the
        // length matches Iban.Hane and validation fails. Adding also needs a non-blank bank name.
        void Denetle()
        {
            string ham = Iban.HaneleriAyikla(iban.Text);
            bool tamam = ham.Length == Iban.Hane;
            bool hata = tamam && !Iban.GecerliMi(ham);
            altYazi.Text = hata ? "IBAN doğrulaması tutmuyor, kontrol edin." : $"{ham.Length}/{Iban.Hane} hane";
            altYazi.Foreground = UyariRenkleri.IbanUyariBrush(hata);
            dialog.IsPrimaryButtonEnabled = !string.IsNullOrWhiteSpace(banka.Text) && tamam && !hata;
        }

        banka.TextChanged += (s, a) =>
        {
            // Only text the user types filters the suggestions again. Text filled in by picking a
            // suggestion leaves the list as it is. Denetle runs on every change either way.
            if (a.Reason == AutoSuggestionBoxTextChangeReason.UserInput)
                banka.ItemsSource = Bankalar.Ara(banka.Text);
            Denetle();
        };

        iban.TextChanging += (s, a) =>
        {
            if (_ibanBicimYaziliyor) return;
            var eskiMetin = s.Text;
            var metin = Iban.Bicimle(eskiMetin);
            if (metin != eskiMetin)
            {
                // The caret is mapped from the old text to the reformatted one, treating spaces as
                // separators. It is clamped so it cannot pass the new length.
                int imlec = GirdiImleci.Tasi(eskiMetin, s.SelectionStart, metin, ' ');
                _ibanBicimYaziliyor = true;
                s.Text = metin;
                s.SelectionStart = Math.Clamp(imlec, 0, metin.Length);
                _ibanBicimYaziliyor = false;
            }
            Denetle();
        };
        // Run once before showing, so the caption and button state are right before any typing.
        Denetle();

        if (await dialog.ShowAsync() != ContentDialogResult.Primary) return;

        // The bank name is trimmed and the IBAN is stored in its grouped, formatted form.
        Ibanlar.Add(new KendiIban(banka.Text.Trim(), Iban.Bicimle(iban.Text)));
        Kaydet();
    }

    /// <summary>Yanlış banka silinmesini önlemek için onay.</summary>
    private async void Sil_Click(object sender, RoutedEventArgs e)
    {
        // The row's item travels in the button's Tag. Any other sender or Tag is ignored.
        if (sender is not Button dugme || dugme.Tag is not KendiIban satir) return;

        // The default button is Close, so pressing Enter cancels instead of deleting.
        var dialog = DiyalogStili.Hazirla(new ContentDialog
        {
            Title = "IBAN silinsin mi?",
            Content = new TextBlock
            {
                Text = $"{satir.Banka} hesabı listenizden kaldırılacak.",
                TextWrapping = TextWrapping.Wrap
            },
            PrimaryButtonText = "Sil",
            CloseButtonText = "Vazgeç",
            DefaultButton = ContentDialogButton.Close
        }, XamlRoot);

        if (await dialog.ShowAsync() != ContentDialogResult.Primary) return;

        Ibanlar.Remove(satir);
        Kaydet();
    }

    #endregion
    #region Kopyalama

    /// <summary>Paylaşım metnine eklenen firma unvanı; ilk carinin unvanı, cari yoksa boş.</summary>
    private static string? FirmaAdi() => App.Services.GetRequiredService<CariHesaplarViewModel>()
        .SadeceCariler.FirstOrDefault()?.Unvan;

    /// <summary>Satırdaki IBAN tek dokunuşla panoda.</summary>
    private void SatirKopyala_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button dugme || dugme.Tag is not KendiIban satir) return;

        // FirmaAdi returns null when there are no current accounts, and that null is passed on as
        // it is.
        Paylasim.PanoyaKopyala(IbanPaylasim.Metin(FirmaAdi(), satir.Banka, satir.Iban));
        KopyalandiBildirimi.Message = "IBAN panoya kopyalandı.";
        KopyalandiBildirimi.IsOpen = true;
    }

    /// <summary>Müşteriye IBAN'ları tek seferde göndermek için banka adları etiket olarak eklenip alt alta dizilir.</summary>
    private void TumunuKopyala_Click(object sender, RoutedEventArgs e)
    {
        // All rows are copied in their current list order as (bank, IBAN) pairs.
        Paylasim.PanoyaKopyala(IbanPaylasim.TopluMetin(FirmaAdi(),
            Ibanlar.Select(i => (i.Banka, i.Iban))));
        KopyalandiBildirimi.Message = "Tüm IBAN'lar panoya kopyalandı.";
        KopyalandiBildirimi.IsOpen = true;
    }

    #endregion
    #region Gezinme

    /// <summary>
    /// Geri gidilecek sayfa yoksa yığın temizlenerek ana sayfaya dönülür.
    /// </summary>
    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var gezinme = App.Services.GetRequiredService<INavigationService>();
        // GoBack returns false when there is nothing to go back to. The app then goes to HomePage
        // and clears the stack.
        if (!gezinme.GoBack())
            gezinme.NavigateAndClearStack<HomePage>(null);
    }

    #endregion
    #region Yetki

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // The IBAN operation id is passed to YetkiKapisi.Kapali on every navigation to this page,
        // not only the first.
        YetkiKapisi.Kapali(IslemId.Iban, "IBAN Bilgilerim");
    }

    #endregion
}
