/*
 * Shows a blocking "update required" dialog whenever the force-update bus raises Notified. Bagla
 * subscribes once, and each notification is queued onto the UI dispatcher as a call to
 * GosterAsync. GosterAsync reopens the dialog in a loop until the user logs out, the window has no
 * XamlRoot, or ShowAsync fails. The primary button runs GuncellemeyiYuruAsync, which tries the
 * installed updater first and falls back to a validated browser URL. The secondary button logs out
 * and resets the bus.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Controls;
using Windows.System;

namespace ValbeLia.Desktop.Services;

public static class ZorunluGuncellemeKapisi
{
    /// <summary>
    /// Set for the whole lifetime of one GosterAsync run, so notifications arriving meanwhile are
    /// dropped instead of stacking dialogs.
    /// </summary>
    private static bool _acik;

    public static void Bagla(IForceUpdateBus bus)
    {
        // If App.DispatcherQueue is null, the notification is ignored.
        bus.Notified += (_, bilgi) =>
            App.DispatcherQueue?.TryEnqueue(async () => await GosterAsync(bilgi));
    }

    private static async Task GosterAsync(ForceUpdateInfo bilgi)
    {
        if (_acik)
            return;
        _acik = true;
        try
        {
            var url = GecerliGuncellemeUrl(bilgi.GuncellemeUrl);
            var guncelleme = App.Services.GetRequiredService<IGuncellemeServisi>();
            // The primary button exists only when an installed updater or a usable URL is
            // available. Otherwise its text is empty, which hides it, and the default becomes
            // "Oturumu Kapat".
            var guncellemeVar = guncelleme.Kurulu || url is not null;
            // The dialog is shown again after any close other than Secondary, including the
            // Primary close after the browser opened, so it cannot be dismissed.
            while (true)
            {
                var xr = App.Window?.Content?.XamlRoot;
                // Without a XamlRoot the gate gives up, and the finally clears _acik so a later
                // notification can retry.
                if (xr is null)
                    return;
                var mesaj = new TextBlock
                {
                    Text = string.IsNullOrWhiteSpace(bilgi.Mesaj)
                        ? "Uygulamanın bu sürümü artık desteklenmiyor. Devam etmek için güncelleyin."
                        : bilgi.Mesaj,
                    TextWrapping = TextWrapping.Wrap,
                };
                var durum = new TextBlock
                {
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 12, 0, 0),
                    Visibility = Visibility.Collapsed,
                };
                var cubuk = new ProgressBar
                {
                    Minimum = 0,
                    Maximum = 100,
                    Margin = new Thickness(0, 8, 0, 0),
                    Visibility = Visibility.Collapsed,
                };
                var dialog = new ContentDialog
                {
                    Title = "Güncelleme Gerekli",
                    Content = new StackPanel { Children = { mesaj, durum, cubuk } },
                    PrimaryButtonText = guncellemeVar ? "Şimdi Güncelle" : string.Empty,
                    SecondaryButtonText = "Oturumu Kapat",
                    DefaultButton = guncellemeVar ? ContentDialogButton.Primary : ContentDialogButton.Secondary,
                };
                var dlg = DiyalogStili.Hazirla(dialog, xr);
                dlg.PrimaryButtonClick += async (d, args) =>
                {
                    // The deferral makes the dialog wait for the async work. Cancel is set first
                    // so the dialog stays open unless the work reports success.
                    var deferral = args.GetDeferral();
                    args.Cancel = true;
                    try
                    {
                        // Only a true result (the browser launched) closes the dialog. The restart
                        // path and every failure keep it open with the status text visible.
                        args.Cancel = !await GuncellemeyiYuruAsync(guncelleme, url, d, durum, cubuk);
                    }
                    finally
                    {
                        deferral.Complete();
                    }
                };
                ContentDialogResult sonuc;
                try
                {
                    sonuc = await dlg.ShowAsync();
                }
                catch
                {
                    return;
                }
                if (sonuc == ContentDialogResult.Secondary)
                {
                    await OturumuKapatAsync();
                    return;
                }
            }
        }
        finally
        {
            _acik = false;
        }
    }

    private static async Task<bool> GuncellemeyiYuruAsync(
        IGuncellemeServisi guncelleme,
        string? url,
        ContentDialog dialog,
        TextBlock durum,
        ProgressBar cubuk)
    {
        // The button is disabled while the attempt runs. The finally re-enables it and hides the
        // bar on every exit path.
        dialog.IsPrimaryButtonEnabled = false;
        durum.Visibility = Visibility.Visible;
        durum.Text = "Güncelleme aranıyor…";
        try
        {
            if (guncelleme.Kurulu)
            {
                var bekleyen = await guncelleme.KontrolEtAsync();
                if (bekleyen is not null)
                {
                    durum.Text = $"v{bekleyen.Surum} indiriliyor…";
                    cubuk.Visibility = Visibility.Visible;
                    await guncelleme.IndirAsync(bekleyen,
                        y => App.DispatcherQueue?.TryEnqueue(() => cubuk.Value = y));
                    durum.Text = "Kuruluyor, uygulama yeniden başlatılıyor…";
                    guncelleme.UygulaVeYenidenBaslat(bekleyen);
                    // Returns false so the dialog stays open while the restart happens.
                    return false;
                }
            }
            // Reached when the updater is not installed or finds no pending version. A false
            // return from LaunchUriAsync falls through to the message below.
            if (url is not null)
            {
                durum.Text = "İndirme sayfası tarayıcıda açılıyor…";
                if (await Launcher.LaunchUriAsync(new Uri(url)))
                    return true;
            }
            durum.Text = guncelleme.Kurulu
                ? "Güncelleme kanalında yeni sürüm bulunamadı. Lütfen temsilcinize bildirin."
                : "Bu derleme kurulum paketinden gelmediği için otomatik güncelleme yapılamıyor.";
            return false;
        }
        catch (Exception ex)
        {
            durum.Text = $"Güncelleme başlatılamadı: {ApiHata.Mesaj(ex)}";
            return false;
        }
        finally
        {
            cubuk.Visibility = Visibility.Collapsed;
            dialog.IsPrimaryButtonEnabled = true;
        }
    }

    /// <summary>
    /// Keeps only absolute http or https URLs and rejects Play Store or Android Market hosts;
    /// Contains also matches their subdomains. For example, an ftp URL or a relative path gives
    /// null, and a usable URL comes back in Uri's normalized form.
    /// </summary>
    private static string? GecerliGuncellemeUrl(string? ham)
    {
        if (string.IsNullOrWhiteSpace(ham) ||
            !Uri.TryCreate(ham, UriKind.Absolute, out var uri) ||
            uri.Scheme is not ("http" or "https"))
            return null;
        var host = uri.Host;
        if (host.Contains("play.google.com", StringComparison.OrdinalIgnoreCase) ||
            host.Contains("market.android.com", StringComparison.OrdinalIgnoreCase))
            return null;
        return uri.ToString();
    }

    private static async Task OturumuKapatAsync()
    {
        try
        {
            // If YapAsync throws, Sifirla is skipped. The exception is swallowed so GosterAsync
            // can still clear _acik.
            await OturumKapatma.YapAsync(true);
            App.Services.GetRequiredService<IForceUpdateBus>().Sifirla();
        }
        catch
        {
        }
    }
}
