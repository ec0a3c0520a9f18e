/*
 * Shows a modal warning dialog with a title and a wrapped message, and quietly ignores any failure
 * so a dialog that cannot open does not reach the caller.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Açık hesap (POS) ödeme sayfası — XAML code-behind.
/// </summary>
public sealed partial class KartOdemePage : Page
{
    private async Task GosterUyariAsync(string baslik, string mesaj)
    {
        // A ContentDialog needs the page's XamlRoot to be shown, so without one the method returns
        // and shows nothing.
        if (XamlRoot is null) return;

        try
        {
            ContentDialog dialog = new()
            {
                Title = baslik,
                Content = new TextBlock
                {
                    Text = mesaj,
                    TextWrapping = TextWrapping.Wrap
                },
                CloseButtonText = "Kapat"
            };

            // Hazirla receives the dialog and this page's XamlRoot, and the object it returns is
            // shown and awaited until closed.
            await Controls.DiyalogStili.Hazirla(dialog, XamlRoot).ShowAsync();
        }
        catch
        {
            // Pop-up açılamadıysa sessizce geç.
        }
    }
}
