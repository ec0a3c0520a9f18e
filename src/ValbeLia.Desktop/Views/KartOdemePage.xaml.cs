/*
 * Drives the card payment page: it reformats typed input, hands ready payment requests to a web
 * view page, and lists past card payments with receipt downloads. On each navigation in, it
 * re-subscribes to the view model and checks a permission gate. It then consumes any result left
 * in IPos3dSonucState. A success clears the form and refreshes the card and account lists, while a
 * failure shows its message. After that it loads both view models. A re-entry flag lets the
 * TextChanging handlers rewrite the text without reformatting their own writes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class KartOdemePage : Page
{
    /// <summary>
    /// Page-wide rather than per row, so only one receipt download runs at a time across all rows.
    /// </summary>
    private bool _makbuzIndiriliyor;
    /// <summary>
    /// Set while BicimUygula assigns formatted text, so the TextChanging events raised by that
    /// assignment return at once instead of formatting again.
    /// </summary>
    private bool _bicimYaziliyor;
    /// <summary>
    /// Last amount text after formatting, compared by length with the new text to tell deletion
    /// from typing.
    /// </summary>
    private string _tutarOnceki = string.Empty;
    private string _sktOnceki = string.Empty;

    public KartOdemeViewModel ViewModel { get; }

    public KartlarimViewModel Kartlarim { get; }

    public KartOdemePage()
    {
        ViewModel = App.Services.GetRequiredService<KartOdemeViewModel>();
        Kartlarim = App.Services.GetRequiredService<KartlarimViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Removing before adding keeps the handler attached once, even when the page is navigated
        // to repeatedly.
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        // When the gate reports closed nothing is loaded, but the handler stays attached until
        // OnNavigatedFrom.
        if (YetkiKapisi.Kapali(IslemId.KartTahsilat, "Kart ile Ödeme"))
        {
            return;
        }
        IPos3dSonucState sonuc = App.Services.GetRequiredService<IPos3dSonucState>();
        if (sonuc.BasariliOdeme)
        {
            // The flag is reset first, so a given success is handled only once.
            sonuc.BasariliOdeme = false;
            ViewModel.FormuTemizle();
            await Kartlarim.KartOdemesiSonrasiTazeleAsync(default);
            // Failures while refreshing the account lists are swallowed so the rest of the page
            // load still runs.
            try
            {
                CariHesaplarViewModel cariVm = App.Services.GetRequiredService<CariHesaplarViewModel>();
                await cariVm.YenidenYukleAsync(default);
                await cariVm.OzetiYukleAsync(default);
            }
            catch
            {
            }
        }
        else
        {
            // Only a non-null message overwrites HataMesaji, so an existing error is kept when no
            // result is pending.
            string? hata = sonuc.Al();
            if (hata != null)
            {
                ViewModel.HataMesaji = hata;
            }
        }
        await ViewModel.LoadCommand.ExecuteAsync(null);
        await Kartlarim.LoadCommand.ExecuteAsync(null);
        DerinLinkler.BekleyeniAc(App.Services.GetRequiredService<INavigationService>());
        OturumDustuKapisi.BekleyeniIsle(App.Services.GetRequiredService<IOturumDustuBus>());
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        // Stops an in-flight load once the page is left.
        ViewModel.LoadCommand.Cancel();
    }

    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(KartOdemeViewModel.Hazir3dIstek))
        {
            return;
        }
        KartOdeme3dArg? istek = ViewModel.Hazir3dIstek;
        if (istek is null)
        {
            return;
        }
        // Cleared before navigating so the request is acted on once; the PropertyChanged raised by
        // this null assignment stops at the null check above.
        ViewModel.Hazir3dIstek = null;
        App.Services.GetRequiredService<INavigationService>().Navigate<Pos3dWebViewPage>(istek, false);
    }

    private void OdemeHesabi_Click(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not OdemeHesabiSatir satir)
        {
            return;
        }
        ViewModel.OdemeHesabiSec(satir.Kaynak.OdemeKodu);
        HesapSecici.Flyout?.Hide();
    }

    private void Tutar_TextChanging(TextBox sender, TextBoxTextChangingEventArgs args)
    {
        if (_bicimYaziliyor)
        {
            return;
        }
        string ham = sender.Text;
        // Deletion is detected by length, for example previous "1.234" becoming "1.23" (4 < 5);
        // '.' is the fill character passed to the caret calculation.
        BicimUygula(sender, ham, TutarGiris.Yaz(ham, ham.Length < _tutarOnceki.Length), '.');
        _tutarOnceki = sender.Text;
    }

    private void KartNo_TextChanging(TextBox sender, TextBoxTextChangingEventArgs args)
    {
        if (_bicimYaziliyor)
        {
            return;
        }
        string ham = sender.Text;
        // Card number formatting needs no deletion flag, so no previous text is tracked.
        BicimUygula(sender, ham, KartNo.Bicimle(ham), ' ');
    }

    private void Skt_TextChanging(TextBox sender, TextBoxTextChangingEventArgs args)
    {
        if (_bicimYaziliyor)
        {
            return;
        }
        string ham = sender.Text;
        bool siliniyor = ham.Length < _sktOnceki.Length;
        BicimUygula(sender, ham, SonKullanma.Bicimle(ham, siliniyor, null), '/');
        _sktOnceki = sender.Text;
    }

    private void BicimUygula(TextBox kutu, string ham, string bicimli, char dolgu)
    {
        // Equal text leaves both the text and the caret untouched.
        if (bicimli == ham)
        {
            return;
        }
        // The caret position is computed from the raw text and the current SelectionStart before
        // Text is replaced.
        int imlec = GirdiImleci.Tasi(ham, kutu.SelectionStart, bicimli, dolgu);
        _bicimYaziliyor = true;
        kutu.Text = bicimli;
        // Clamping keeps the caret inside the new text even if the computed position overshoots.
        kutu.SelectionStart = Math.Clamp(imlec, 0, bicimli.Length);
        _bicimYaziliyor = false;
    }

    private void Taksit_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { Tag: TaksitSatir satir })
        {
            ViewModel.TaksitSec(satir.Adet);
        }
    }

    private async void Kartlarim_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
    {
        // Containers being recycled are not shown, so they never trigger paging.
        if (args.InRecycleQueue)
        {
            return;
        }
        // Paging starts when a realized item is within the last five, for example with Count 40 at
        // index 35 or later.
        if (args.ItemIndex < Kartlarim.Kayitlar.Count - 5)
        {
            return;
        }
        if (!Kartlarim.DahaVar)
        {
            return;
        }
        await Kartlarim.DahaYukleCommand.ExecuteAsync(null);
    }

    private async void MakbuzTuruNakit_Click(object sender, RoutedEventArgs e)
    {
        await Kartlarim.TurSecAsync(MakbuzTuru.Nakit, default);
    }

    private async void MakbuzTuruKart_Click(object sender, RoutedEventArgs e)
    {
        await Kartlarim.TurSecAsync(MakbuzTuru.Kart, default);
    }

    private async void MakbuzTuruCek_Click(object sender, RoutedEventArgs e)
    {
        await Kartlarim.TurSecAsync(MakbuzTuru.Cek, default);
    }

    private async void MakbuzTuruSenet_Click(object sender, RoutedEventArgs e)
    {
        await Kartlarim.TurSecAsync(MakbuzTuru.Senet, default);
    }

    private async void Makbuz_Click(object sender, RoutedEventArgs e)
    {
        // Only buttons whose DataContext is a payment row can download a receipt.
        if (sender is not FrameworkElement { DataContext: KartOdemeSatir satir })
        {
            return;
        }
        if (_makbuzIndiriliyor)
        {
            return;
        }
        _makbuzIndiriliyor = true;
        satir.PdfIndiriliyor = true;
        try
        {
            byte[] pdf = await App.Services.GetRequiredService<IPosService>()
                .MakbuzPdfAsync(satir.Kaynak.CariKod, satir.Kaynak.Sira, satir.Kaynak.Seri, default);
            // A fixed folder under the temp path; CreateDirectory does nothing if the folder
            // already exists.
            string klasor = Path.Combine(Path.GetTempPath(), "ValbeLia");
            Directory.CreateDirectory(klasor);
            // With Seri "A" and Sira 12 the name is "Tahsilat Makbuzu A-12.pdf", and with a blank
            // Seri it is "Tahsilat Makbuzu 12.pdf".
            string seriOnEki = string.IsNullOrWhiteSpace(satir.Kaynak.Seri) ? string.Empty : satir.Kaynak.Seri + "-";
            string dosyaAdi = TemizDosyaAdi($"Tahsilat Makbuzu {seriOnEki}{satir.Kaynak.Sira}.pdf");
            string yol = Path.Combine(klasor, dosyaAdi);
            // A file with the same name is overwritten, so downloading the same receipt again
            // replaces it.
            await File.WriteAllBytesAsync(yol, pdf, default);
            // Shell execution opens the PDF with whatever application the system has associated.
            Process.Start(new ProcessStartInfo(yol) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            // Download, write and launch failures all end here as a warning instead of escaping
            // the async void handler.
            await GosterUyariAsync("Makbuz açılamadı", ApiHata.Mesaj(ex));
        }
        finally
        {
            // Both flags are reset even after a failure, so the button and the row become usable
            // again.
            _makbuzIndiriliyor = false;
            satir.PdfIndiriliyor = false;
        }
    }

    private static string TemizDosyaAdi(string ad)
    {
        // Each character not allowed in file names is replaced by an underscore.
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            ad = ad.Replace(c, '_');
        }
        return ad;
    }

    private void TaksitBilgisi_Kapat(InfoBar sender, object args)
    {
        // Closing the InfoBar tells the view model that the installment information has been seen.
        ViewModel.BilgiTuketildi();
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        Geri();
    }

    private void Geri()
    {
        INavigationService nav = App.Services.GetRequiredService<INavigationService>();
        // When there is no back stack, the page goes to HomePage and clears the stack.
        if (!nav.GoBack())
        {
            nav.NavigateAndClearStack<HomePage>(null);
        }
    }
}
