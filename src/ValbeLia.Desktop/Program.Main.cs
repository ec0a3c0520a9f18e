#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using Windows.ApplicationModel.Activation;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop;

/// <summary>
/// Uygulama giriş noktası: Velopack kurulum/güncelleme kancalarını ve
/// tek örnek + derin-link yönlendirmesini içerir.
/// </summary>
public static class Program
{
    /// <summary>
    /// Shared by every instance. The first process to register this key owns all later activations.
    /// </summary>
    private const string OrnekAnahtari = "ValbeLia";

    [global::System.STAThreadAttribute]
    public static void Main(string[] args)
    {
        // Velopack, install/update/uninstall argümanlarında süreci yakalayıp
        // çıkar; bu yüzden ilk çağrı olmalı.
        global::Velopack.VelopackApp.Build().Run();

        // İkincil bir örnek protokol ile açıldıysa aktivasyon ana örneğe
        // devredilir ve bu süreç pencere açmadan çıkar.
        if (DerinLinkAcilisi())
            return;

        WinRT.ComWrappersSupport.InitializeComWrappers();
        Application.Start(p =>
        {
            var context = new DispatcherQueueSynchronizationContext(
                DispatcherQueue.GetForCurrentThread());
            // Installed before App is created so awaits inside the app resume on the UI thread.
            SynchronizationContext.SetSynchronizationContext(context);
            _ = new App();
        });
    }

    // Tek örnek + derin-link çözümü. Ana örnek ise aktivasyonlar dinlenir
    // ve false döner; ikincil örnekte protokol aktivasyonu ana örneğe
    // yönlendirilir ve true döner.
    private static bool DerinLinkAcilisi()
    {
        try
        {
            // Runs on every start, before the owner check, whether or not this instance will keep
            // running.
            KayitYap();
            var aktivasyon = AppInstance.GetCurrent().GetActivatedEventArgs();
            bool protokol = aktivasyon?.Kind == ExtendedActivationKind.Protocol;

            var sahip = AppInstance.FindOrRegisterForKey(OrnekAnahtari);
            if (sahip.IsCurrent)
            {
                // Bu örnek ana örnek: sonraki aktivasyonlar burada işlenir.
                sahip.Activated += (_, e) => AktivasyonuIsle(e);
                // A main instance that was itself started by a link handles that link at once.
                if (protokol) AktivasyonuIsle(aktivasyon!);
                return false;
            }

            if (protokol && aktivasyon is not null)
            {
                Yonlendir(sahip, aktivasyon);
                return true;
            }
            // A second instance started without a protocol link returns false and opens its own
            // window.
            return false;
        }
        catch (System.Exception)
        {
            // Aktivasyon hatası açılışı engellemez; normal yola düşülür.
            return false;
        }
    }

    private static void KayitYap()
    {
        try
        {
            // Protokolü kullanıcı için kaydeder.
            ActivationRegistrationManager.RegisterForProtocolActivation(
                "valbelia", string.Empty, "ValbeLia", string.Empty);
        }
        catch (System.Exception)
        {
            // Kayıt hatası yutulur.
        }
    }

    // Protokol aktivasyonunu çözer, hedefi kanala bildirir ve çalışan
    // pencerede açılışı dispatcher kuyruğuna alır.
    private static void AktivasyonuIsle(AppActivationArguments aktivasyon)
    {
        try
        {
            if (aktivasyon.Kind != ExtendedActivationKind.Protocol) return;
            if (aktivasyon.Data is not IProtocolActivatedEventArgs pa) return;
            if (DerinLinkler.Cozumle(pa.Uri) is not DerinLinkHedef hedef)
                return;   // tanınmayan link sessizce yutulur

            DerinLinkKanali.Tetikle(hedef);
            // If App.DispatcherQueue is null, only Tetikle runs and nothing is queued.
            App.DispatcherQueue?.TryEnqueue(CalisanOrnekteAc);
        }
        catch (System.Exception)
        {
            // Aktivasyon hatası süreci çökertmez.
        }
    }

    private static void CalisanOrnekteAc()
    {
        try
        {
            if (App.Services is null || App.Window is null) return;
            // Oturum açık değilse bekleyen link açılmaz.
            if (App.Services.GetService(typeof(IAuthService)) is not IAuthService
                { CurrentUser: not null }) return;
            App.Window.Activate();
            if (App.Services.GetService(typeof(INavigationService))
                is INavigationService nav)
                DerinLinkler.BekleyeniAc(nav);
        }
        catch (System.Exception)
        {
        }
    }

    // İkincil örnek yolu: aktivasyonu ana örneğe devreder ve tamamlanmasını
    // bekler.
    private static void Yonlendir(AppInstance sahip, AppActivationArguments aktivasyon)
    {
        // The redirect runs on a pool thread while Main blocks here. The Release in finally makes
        // Wait return even when the redirect throws.
        using var semafor = new SemaphoreSlim(0, 1);
        _ = Task.Run(async () =>
        {
            try { await sahip.RedirectActivationToAsync(aktivasyon); }
            catch (System.Exception) { }
            finally { semafor.Release(); }
        });
        semafor.Wait();
    }
}
