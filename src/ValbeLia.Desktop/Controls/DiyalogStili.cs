using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ValbeLia.Desktop.Controls;

/// <summary>
/// İçerik diyaloğunu verilen XAML köküne bağlar ve seçili temayı uygular.
/// </summary>
public static class DiyalogStili
{
    public static ContentDialog Hazirla(this ContentDialog diyalog, XamlRoot? kok = null)
    {
        // A null root keeps whatever XamlRoot the dialog already has. WinUI needs one set before
        // ShowAsync.
        if (kok is not null)
            diyalog.XamlRoot = kok;
        diyalog.RequestedTheme = TemaFircalari.SeciliElemanTemasi;
        // The same dialog is returned so the call can be chained.
        return diyalog;
    }
}
