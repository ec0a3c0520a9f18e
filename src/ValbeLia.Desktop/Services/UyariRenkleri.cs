using Microsoft.UI.Xaml.Media;

namespace ValbeLia.Desktop.Services;

/// <summary>Form alt yazılarının uyarı renkleri; o anki temaya göre çözülür.</summary>
public static class UyariRenkleri
{
    /// <summary>IBAN doğrulaması tutmuyorsa kırmızı, değilse ikincil metin rengi.</summary>
    public static Brush IbanUyariBrush(bool hata) =>
        TemaFircalari.Coz(hata ? "SystemFillColorCriticalBrush" : "TextFillColorSecondaryBrush");
}
