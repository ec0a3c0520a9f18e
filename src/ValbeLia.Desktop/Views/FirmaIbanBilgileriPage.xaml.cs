/*
 * Shows the firm's title and a fixed list of bank accounts, and copies either one IBAN or all of
 * them to the clipboard. The constructor binds the static list to IbanListesi. The two copy
 * handlers share one notification bar, and each sets its own message before opening it. Navigation
 * into the page calls YetkiKapisi.Kapali, and the back button falls back to HomePage.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

/// <summary>Firma banka hesap (IBAN) bilgileri kartı — firmanın banka hesapları listesi; her satır "kopyala". Salt görüntüleme + kopyala.</summary>
public sealed partial class FirmaIbanBilgileriPage : Page
{
    /// <summary>Firma IBAN listesi (17 banka).</summary>
    private static readonly IReadOnlyList<BankaIban> LorrelinIbanlar =
    [
        new BankaIban("AKBANK", "TR00 0000 0000 0000 0000 0000 01"),
        new BankaIban("FİNANSBANK", "TR00 0000 0000 0000 0000 0000 02"),
        new BankaIban("İŞ BANKASI", "TR00 0000 0000 0000 0000 0000 03"),
        new BankaIban("VAKIFBANK", "TR00 0000 0000 0000 0000 0000 04"),
        new BankaIban("YAPIKREDİ", "TR00 0000 0000 0000 0000 0000 05"),
        new BankaIban("DENİZBANK", "TR00 0000 0000 0000 0000 0000 06"),
        new BankaIban("ZİRAAT", "TR00 0000 0000 0000 0000 0000 07"),
        new BankaIban("HALKBANK", "TR00 0000 0000 0000 0000 0000 08"),
        new BankaIban("GARANTİ", "TR00 0000 0000 0000 0000 0000 09"),
        new BankaIban("ANADOLUBANK", "TR00 0000 0000 0000 0000 0000 10"),
        new BankaIban("KUVEYTTÜRK", "TR00 0000 0000 0000 0000 0000 11"),
        new BankaIban("ALBARAKA", "TR00 0000 0000 0000 0000 0000 12"),
        new BankaIban("FİBABANK", "TR00 0000 0000 0000 0000 0000 13"),
        new BankaIban("TEB", "TR00 0000 0000 0000 0000 0000 14"),
        new BankaIban("ZİRAAT KATILIM", "TR00 0000 0000 0000 0000 0000 15"),
        new BankaIban("EMLAK KATILIM", "TR00 0000 0000 0000 0000 0000 16"),
        new BankaIban("ŞEKERBANK", "TR00 0000 0000 0000 0000 0000 17"),
    ];

    public FirmaIbanBilgileriPage()
    {
        InitializeComponent();
        UnvanMetni.Text = FirmaBilgileri.Unvan;
        // The list is static and read-only, so every instance of the page binds the same items.
        IbanListesi.ItemsSource = LorrelinIbanlar;
    }

    private void SatirKopyala_Click(object sender, RoutedEventArgs e)
    {
        // Only a Button whose Tag is a string is handled; any other sender, or a null or
        // non-string Tag, returns without copying or showing the notification.
        if (sender is not Button { Tag: string metin }) return;
        Paylasim.PanoyaKopyala(metin);
        // The message is set on every click because TumunuKopyala_Click reuses this bar with
        // different text.
        KopyalandiBildirimi.Message = "IBAN panoya kopyalandı.";
        KopyalandiBildirimi.IsOpen = true;
    }

    private void TumunuKopyala_Click(object sender, RoutedEventArgs e)
    {
        // Each entry becomes a (Banka, Iban) pair in list order and is passed with the firm title
        // to IbanPaylasim.TopluMetin; the combined text it returns is what gets copied.
        Paylasim.PanoyaKopyala(IbanPaylasim.TopluMetin(FirmaBilgileri.Unvan, LorrelinIbanlar.Select(i => (i.Banka, i.Iban))));
        KopyalandiBildirimi.Message = "Tüm IBAN'lar panoya kopyalandı.";
        KopyalandiBildirimi.IsOpen = true;
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // GoBack returns false when there is nothing to go back to, and the page then opens
        // HomePage with the navigation stack cleared instead of staying put.
        if (!nav.GoBack()) nav.NavigateAndClearStack<HomePage>(null);
    }
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Giriş kapısı: IBAN Bilgileri (id 11).
        YetkiKapisi.Kapali(IslemId.Iban, "IBAN Bilgileri");
    }
}
