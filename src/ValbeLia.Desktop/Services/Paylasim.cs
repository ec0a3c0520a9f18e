using System.Diagnostics;
using Windows.ApplicationModel.DataTransfer;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Paylaşım yardımcıları: panoya kopyalama ve adresi varsayılan tarayıcıda haritada açma.
/// Sade statik yardımcı + fırlat-ve-unut.
/// </summary>
public static class Paylasim
{
    /// <summary>Sistem panosu — "Panoya Kopyala".</summary>
    public static void PanoyaKopyala(string metin)
    {
        // Null, empty or whitespace text leaves the clipboard unchanged.
        if (string.IsNullOrWhiteSpace(metin)) return;
        try
        {
            var paket = new DataPackage { RequestedOperation = DataPackageOperation.Copy };
            paket.SetText(metin);
            Clipboard.SetContent(paket);
        }
        catch (Exception)
        {
            // panoyu başka uygulama kilitliyor olabilir — sessizce geçilir.
        }
    }

    /// <summary>Harita URL'ini varsayılan tarayıcıda açar.</summary>
    public static void HaritadaAc(string url)
    {
        try
        {
            // UseShellExecute must be true so the URL opens in its default handler. Otherwise it
            // is treated as an executable path.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch (Exception)
        {
            // tarayıcı başlatılamadı — sessizce geçilir.
        }
    }

    /// <summary>Metin adresle Google Maps arama URL'i.</summary>
    public static string HaritaAramaUrl(string adres) =>
        "https://www.google.com/maps/search/?api=1&query=" + Uri.EscapeDataString(adres);

    /// <summary>
    /// Invariant culture keeps the dot decimal separator, so the comma stays a separator between
    /// the two values. Example: 41.0082, 28.9784 gives query=41.0082,28.9784.
    /// </summary>
    public static string HaritaKoordinatUrl(double enlem, double boylam) =>
        $"https://www.google.com/maps/search/?api=1&query={enlem.ToString(System.Globalization.CultureInfo.InvariantCulture)},{boylam.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
}
