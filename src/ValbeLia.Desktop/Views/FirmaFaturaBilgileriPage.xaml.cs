using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

/// <summary>Firma fatura bilgileri kartı — fatura kesilebilmesi için firma ünvanı, adres, vergi bilgileri ve e-posta/telefon. Yalnız-okunur; salt görüntüleme + kopyala.</summary>
public sealed partial class FirmaFaturaBilgileriPage : Page
{
    public FirmaFaturaBilgileriPage()
    {
        InitializeComponent();
        // Sabit firma fatura bilgileri: kopyalananla aynı kaynak.
        UnvanMetni.Text = FirmaBilgileri.Unvan;
        // Adres1 and Adres2 are joined by the platform newline, so the address always shows as two
        // lines.
        AdresMetni.Text = FirmaBilgileri.Adres1 + Environment.NewLine + FirmaBilgileri.Adres2;
        VergiDairesiMetni.Text = FirmaBilgileri.VergiDairesi;
        VergiNoMetni.Text = FirmaBilgileri.VergiNo;
        EPostaMetni.Text = FirmaBilgileri.EPosta;
        TelefonMetni.Text = FirmaBilgileri.Telefon;
    }

    private void Kopyala_Click(object sender, RoutedEventArgs e)
    {
        // Copies the prepared shared text from FirmaBilgileri, not the shown fields. The
        // notification opens only after the copy call returns.
        Paylasim.PanoyaKopyala(FirmaBilgileri.PaylasilacakMetin);
        KopyalandiBildirimi.IsOpen = true;
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // GoBack returns false when there is no page to return to. In that case home opens with
        // the stack cleared, so Back always leads somewhere.
        if (!nav.GoBack()) nav.NavigateAndClearStack<HomePage>(null);
    }
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Giriş kapısı: Fatura Bilgileri (id 10).
        YetkiKapisi.Kapali(IslemId.FaturaBilgi, "Fatura Bilgileri");
    }
}
