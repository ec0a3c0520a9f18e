/*
 * Code-behind for an order-entry page. On navigation in, it checks a permission gate, prepares the
 * view model, hooks cart change events, loads data and, on a fresh navigation only, imports items
 * passed as the parameter. Subscriptions to the cart collection and to each row's PropertyChanged
 * are tracked by a flag and a set, so each is added once and all are removed on navigating away.
 * Those events drive a first-use hint about unit multipliers. Button handlers forward to view
 * model commands, and the clear and submit paths show content dialogs guarded by _diyalogAcik.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class SiparisVerPage : Page
{
    /// <summary>
    /// Resolved from App.Services before InitializeComponent, so XAML bindings to ViewModel find it
    /// already set.
    /// </summary>
    public SiparisVerViewModel ViewModel { get; }

    /// <summary>
    /// Set while the clear or result dialog is open; both dialog paths check it and return early
    /// instead of opening a second dialog.
    /// </summary>
    private bool _diyalogAcik;
    /// <summary>
    /// True while Sepet_CollectionChanged is attached, so repeated SepetiIzle calls across
    /// navigations do not subscribe twice.
    /// </summary>
    private bool _sepetIzleniyor;
    /// <summary>
    /// Rows whose PropertyChanged is hooked. Add returning false prevents double subscription, and
    /// rows already removed from the cart stay here until SepetIzlemeyiBirak unhooks them.
    /// </summary>
    private readonly HashSet<SepetSatir> _izlenenSatirlar = new();

    public SiparisVerPage()
    {
        ViewModel = App.Services.GetRequiredService<SiparisVerViewModel>();
        InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // When the gate is closed, nothing is prepared or hooked; the later unhook in
        // OnNavigatedFrom then finds the flag false and the set empty, so it does nothing.
        if (YetkiKapisi.Kapali(IslemId.Siparis, "Sipariş Ver"))
        {
            return;
        }
        // Hooks are placed before the load and the import, so rows they add raise
        // CollectionChanged and get tracked.
        ViewModel.Hazirla();
        SepetiIzle();
        await ViewModel.LoadCommand.ExecuteAsync(null);

        // Yeni girişte parametreyle kalem gelmişse bunlar sepete aktarılır.
        if (e.NavigationMode == NavigationMode.New
            && e.Parameter is SiparisVerArg arg)
        {
            // Only on NavigationMode.New, so returning by back or forward does not import the same
            // items a second time.
            await ViewModel.KalemleriAktarAsync(arg.Kalemler);
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // Cancels a load that may still be running when the page is left.
        ViewModel.LoadCommand.Cancel();
        ViewModel.Ayril();
        // Detaches every cart and row handler so the page stops reacting to cart changes after
        // leaving.
        SepetIzlemeyiBirak();
    }

    /// <summary>Sepet ve satırlardaki birim-düğmesi durumu değişimleri
    /// birim çarpanı ipucunu tazeler; idempotent kancalama.</summary>
    private void SepetiIzle()
    {
        if (!_sepetIzleniyor)
        {
            _sepetIzleniyor = true;
            ViewModel.Satirlar.CollectionChanged += Sepet_CollectionChanged;
        }
        foreach (var satir in ViewModel.Satirlar)
        {
            SatiriIzle(satir);
        }
        BirimIpucunuDene();
    }

    private void SepetIzlemeyiBirak()
    {
        if (_sepetIzleniyor)
        {
            _sepetIzleniyor = false;
            ViewModel.Satirlar.CollectionChanged -= Sepet_CollectionChanged;
        }
        foreach (var satir in _izlenenSatirlar)
        {
            satir.PropertyChanged -= Satir_PropertyChanged;
        }
        _izlenenSatirlar.Clear();
    }

    private void Sepet_CollectionChanged(object? sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Rescans the whole cart instead of reading e.NewItems, which also covers Reset;
        // SatiriIzle's set check keeps already-hooked rows from being subscribed again.
        foreach (var satir in ViewModel.Satirlar)
        {
            SatiriIzle(satir);
        }
        BirimIpucunuDene();
    }

    private void SatiriIzle(SepetSatir satir)
    {
        if (_izlenenSatirlar.Add(satir))
        {
            satir.PropertyChanged += Satir_PropertyChanged;
        }
    }

    private void Satir_PropertyChanged(object? sender,
        System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only a change of BirimSecenekVar can change whether the hint should show; other row
        // properties are ignored.
        if (e.PropertyName == nameof(SepetSatir.BirimSecenekVar))
        {
            BirimIpucunuDene();
        }
    }

    private async void BirimIpucunuDene()
    {
        // The hint condition is whether any row offers a unit option, and the target button is
        // looked up by name under this page. An empty cart gives false.
        await IlkKullanimIpucu.GosterAsync(
            BirimCarpaniIpucu,
            "hint_siparis_birim_carpani",
            ViewModel.Satirlar.Any(s => s.BirimSecenekVar),
            IlkKullanimIpucu.AdaGoreBul(this, "BirimCevirDugmesi"));
    }

    private async void Urun_Click(object sender, ItemClickEventArgs e)
    {
        if (e.ClickedItem is not UrunSatir urun)
            return;

        // Clears the suggestion list's selection before the product is added.
        OneriListesi.SelectedItem = null;
        await ViewModel.UrunEkleCommand.ExecuteAsync(urun);
    }

    private void AramayiTemizle_Click(object sender, RoutedEventArgs e)
    {
        ViewModel.AramayiTemizle();
        // Returns focus to the search box so the next product can be typed immediately.
        UrunAramaKutusu.Focus(FocusState.Programmatic);
    }

    private void Sil_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SepetSatir satir })
        {
            ViewModel.SatirSilCommand.Execute(satir);
        }
    }

    private void Birim2_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SepetSatir satir })
        {
            // Multiplies the row by its own second-unit multiplier; Birim3_Click does the same
            // with the third.
            ViewModel.BirimCarp(satir, satir.Birim2Carpan);
        }
    }

    private void Birim3_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SepetSatir satir })
        {
            ViewModel.BirimCarp(satir, satir.Birim3Carpan);
        }
    }

    private void Miktar_GotFocus(object sender, RoutedEventArgs e)
    {
        // Satıra tıklayınca miktarın tamamı seçili gelir; tıklarken oluşan
        // pointer imleci, kutu odaklandıktan sonra metin ibresine geçtiği
        // için seçim bir dispatcher turu ertelenerek uygulanır.
        if (sender is not TextBox kutu)
            return;
        // The as cast passes null when the box's DataContext is not a cart row.
        ViewModel.MiktarOdaklandi(kutu.DataContext as SepetSatir);
        kutu.DispatcherQueue?.TryEnqueue(() => kutu.SelectAll());
    }

    private void Miktar_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: SepetSatir satir })
        {
            // Leaving the quantity box lets the view model finalize that row's quantity.
            ViewModel.MiktarTamamla(satir);
        }
    }

    private void Bilgi_CloseButtonClick(InfoBar sender, object args)
    {
        ViewModel.MesajGosterildi();
    }

    private async void Temizle_Click(object sender, RoutedEventArgs e)
    {
        // Geri alınamaz eylemde onay istenir — kalemleri siler.
        if (_diyalogAcik) return;
        // Set before the await so a second click while the dialog is open returns at the check
        // above.
        _diyalogAcik = true;
        try
        {
            var diyalog = new ContentDialog
            {
                Title = "Siparişi temizle?",
                Content = new TextBlock
                {
                    Text = "Eklediğiniz tüm kalemler ve açıklama silinecek. Bu işlem geri alınamaz.",
                    TextWrapping = TextWrapping.Wrap,
                },
                PrimaryButtonText = "Temizle",
                CloseButtonText = "Vazgeç",
                DefaultButton = ContentDialogButton.Close,
            };
            // Close is the default button, so pressing Enter cancels; only the Primary button
            // deletes the draft.
            if (await DiyalogStili.Hazirla(diyalog, XamlRoot).ShowAsync() == ContentDialogResult.Primary)
            {
                ViewModel.TaslagiSil();
            }
        }
        finally { _diyalogAcik = false; }
    }

    private async void Gonder_Click(object sender, RoutedEventArgs e)
    {
        // Odak düğmeye alınır; düzenlenmekte olan miktar kutusu odağı
        // bırakıp değerini tamamlar.
        if (sender is Control odaklanilacak)
        {
            odaklanilacak.Focus(FocusState.Programmatic);
        }

        await ViewModel.GonderCommand.ExecuteAsync(null);

        // No result dialog is shown when submission leaves Sonuc null.
        if (ViewModel.Sonuc is null)
            return;

        await SonucGosterAsync();
    }

    private async Task SonucGosterAsync()
    {
        // If another dialog is open this returns without calling OnayKapat, leaving the result in
        // place.
        if (_diyalogAcik)
            return;

        var bilgileri = new StackPanel { Spacing = 6 };
        // Looked up with as, so a missing or non-brush resource gives null and the icon and number
        // fall back to default colouring.
        var yesil = Application.Current.Resources["LorrelinGreen"] as Brush;
        bilgileri.Children.Add(new FontIcon
        {
            FontFamily = new FontFamily("Segoe Fluent Icons"),
            Glyph = "\uE8FB",
            FontSize = 32,
            Foreground = yesil,
            HorizontalAlignment = HorizontalAlignment.Center,
        });
        bilgileri.Children.Add(new TextBlock
        {
            Text = ViewModel.SonucBelgeNo,
            FontSize = 20,
            FontWeight = Microsoft.UI.Text.FontWeights.Bold,
            Foreground = yesil,
            HorizontalAlignment = HorizontalAlignment.Center,
            IsTextSelectionEnabled = true,
        });
        bilgileri.Children.Add(new TextBlock
        {
            Text = ViewModel.SonucOzet,
            HorizontalAlignment = HorizontalAlignment.Center,
        });
        // The amber line-difference note is added only when the view model flags a difference.
        if (ViewModel.SonucSatirFarkiVar)
        {
            bilgileri.Children.Add(new TextBlock
            {
                Text = ViewModel.SonucSatirFarkiMesaji,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 0),
                Foreground = Application.Current.Resources["LorrelinAmber"] as Brush,
            });
        }
        bilgileri.Children.Add(new TextBlock
        {
            Text = "Siparişiniz temsilciniz onayladıktan sonra işleme alınacaktır. Durumunu \"Tekliflerim\" ekranından izleyebilirsiniz.",
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 6, 0, 0),
        });

        // The flag covers only the ShowAsync call; building the content above does not hold it.
        _diyalogAcik = true;
        try
        {
            var diyalog = new ContentDialog
            {
                Title = "Siparişiniz alındı",
                Content = bilgileri,
                CloseButtonText = "Tamam",
                DefaultButton = ContentDialogButton.Close,
            };
            await DiyalogStili.Hazirla(diyalog, XamlRoot).ShowAsync();
        }
        catch (Exception)
        {
            // Diyalog açılamasa da sonuç aşağıda kapatılır.
        }
        finally
        {
            _diyalogAcik = false;
            // Runs whether the dialog closed normally or ShowAsync threw, so the result is always
            // closed after an attempt to show it.
            ViewModel.OnayKapat();
        }
    }

    private void Tekliflerim_Click(object sender, RoutedEventArgs e)
    {
        App.Services.GetRequiredService<INavigationService>().Navigate<TekliflerimPage>();
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        Geri();
    }

    private void Geri()
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // When there is no page to go back to, it goes to HomePage and clears the stack instead.
        if (!nav.GoBack())
        {
            nav.NavigateAndClearStack<HomePage>();
        }
    }
}
