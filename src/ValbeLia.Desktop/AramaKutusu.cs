using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace ValbeLia.Desktop;

/// <summary>
/// Tüm arama kutularında ortak davranış: kutu odak aldığında içindeki tüm metin
/// seçili gelir. Fareyle tıklanarak odaklanıldığında seçim, fare tuşu
/// bırakıldığında yapılır — tıklama imleci yerleştirip seçimi temizlediği için.
///
/// Attached property olarak yazıldı; her kutuda tek satırla kullanılır:
/// <code>xmlns:local="using:ValbeLia.Desktop"</code>
/// <code>&lt;TextBox local:AramaKutusu.OdaktaTumunuSec="True" /&gt;</code>
/// </summary>
public static class AramaKutusu
{
    /// <summary>
    /// Only a true value does anything. Setting it back to false leaves the handlers attached.
    /// </summary>
    public static readonly DependencyProperty OdaktaTumunuSecProperty =
        DependencyProperty.RegisterAttached(
            "OdaktaTumunuSec",
            typeof(bool),
            typeof(AramaKutusu),
            new PropertyMetadata(false, new PropertyChangedCallback(OdaktaTumunuSecDegisti)));

    /// <summary>
    /// This private marker ensures that a box whose property is set to true more than once is
    /// subscribed only once.
    /// </summary>
    private static readonly DependencyProperty BagliProperty =
        DependencyProperty.RegisterAttached(
            "Bagli",
            typeof(bool),
            typeof(AramaKutusu),
            new PropertyMetadata(false));

    // true = kutu fareyle odak aldi; tum metin fare birakildiginda secilecek.
    private static readonly DependencyProperty YeniOdakProperty =
        DependencyProperty.RegisterAttached(
            "YeniOdak",
            typeof(bool),
            typeof(AramaKutusu),
            new PropertyMetadata(false));

    public static bool GetOdaktaTumunuSec(DependencyObject hedef)
    {
        return (bool)hedef.GetValue(AramaKutusu.OdaktaTumunuSecProperty);
    }
    public static void SetOdaktaTumunuSec(DependencyObject hedef, bool deger)
    {
        hedef.SetValue(AramaKutusu.OdaktaTumunuSecProperty, deger);
    }

    // Sadece TextBox'lara uygulanıyor — diğer kontrollerde sessizce hiçbir
    // şey yapmıyor.
    private static void OdaktaTumunuSecDegisti(
        DependencyObject nesne,
        DependencyPropertyChangedEventArgs e)
    {
        var dogruMu = e.NewValue is bool yeniDeger && yeniDeger;
        if (!dogruMu)
        {
            return;
        }
        if (nesne is TextBox kutu)
        {
            Bagla(kutu);
        }
    }

    private static void Bagla(TextBox kutu)
    {
        if ((bool)kutu.GetValue(AramaKutusu.BagliProperty))
        {
            return;
        }
        kutu.SetValue(AramaKutusu.BagliProperty, true);

        kutu.GotFocus += new RoutedEventHandler(KutuOdakAldi);
        kutu.LostFocus += new RoutedEventHandler(KutuOdakKaybetti);
        // true = handledEventsToo: TextBox olayi isaretlese bile bu handler calisir.
        kutu.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(KutuPointerBirakildi), true);
    }

    private static void KutuOdakAldi(object gonderen, RoutedEventArgs e)
    {
        if (gonderen is not TextBox kutu)
        {
            return;
        }
        // There is nothing to select in an empty box, so the flag is cleared to stop a later
        // release from acting.
        if (kutu.Text.Length == 0)
        {
            kutu.SetValue(AramaKutusu.YeniOdakProperty, false);
            return;
        }
        // Fareyle odaklanmada secim PointerReleased'e birakilir; diger
        // odaklanmalarda (klavye, programli) hemen secilir.
        if (kutu.FocusState == FocusState.Pointer)
        {
            // The click that focused the box places the caret when it is released, so selecting
            // now would be undone.
            kutu.SetValue(AramaKutusu.YeniOdakProperty, true);
        }
        else
        {
            kutu.SetValue(AramaKutusu.YeniOdakProperty, false);
            TumunuSec(kutu);
        }
    }

    private static void KutuPointerBirakildi(object gonderen, PointerRoutedEventArgs e)
    {
        if (gonderen is not TextBox kutu)
        {
            return;
        }
        // Yalnizca fareyle yeni odak alindiginda; kutu zaten odaktaysa
        // kullanicinin imleci/secimi korunur.
        if (!(bool)kutu.GetValue(AramaKutusu.YeniOdakProperty))
        {
            return;
        }
        // The flag is cleared first, so only the first release after focus selects. Later clicks
        // in the focused box keep the caret.
        kutu.SetValue(AramaKutusu.YeniOdakProperty, false);

        // Kullanici surukleyerek kendi secimini yaptiysa dokunma.
        if (kutu.SelectionLength > 0)
        {
            return;
        }
        TumunuSec(kutu);
    }

    private static void KutuOdakKaybetti(object gonderen, RoutedEventArgs e)
    {
        if (gonderen is TextBox kutu)
        {
            // This drops a flag left by a pointer focus whose release never reached the box.
            kutu.SetValue(AramaKutusu.YeniOdakProperty, false);
        }
    }

    private static void TumunuSec(TextBox kutu)
    {
        if (kutu.Text.Length == 0)
        {
            return;
        }
        // Secim hemen yapilir; odaktaki kutunun secimi sonradan temizlenmisse
        // DispatcherQueue uzerinden bir kez daha secilir.
        kutu.SelectAll();
        // This runs after the current input is processed. With no DispatcherQueue, the second pass
        // is skipped. The check inside keeps any selection made in between and skips boxes that
        // have lost focus.
        kutu.DispatcherQueue?.TryEnqueue(() =>
        {
            if (kutu.FocusState != FocusState.Unfocused && kutu.SelectionLength == 0 && kutu.Text.Length > 0)
            {
                kutu.SelectAll();
            }
        });
    }
}
