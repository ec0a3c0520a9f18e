/*
 * Wraps the Velopack update manager, built from the Updates:Url setting. When the setting is empty
 * or the manager cannot be created, the manager stays null: Kurulu is false, checks return null,
 * and the other calls do nothing. A found update is handed out as a BekleyenGuncelleme, which the
 * caller passes back to download and then either to apply with a restart or to apply on exit.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Velopack;
using Velopack.Locators;

namespace ValbeLia.Desktop.Services;

/// <summary>Velopack UpdateInfo'yu disari sizdirmayan opak tutacak; disariya yalniz surum gosterilir.</summary>
public sealed class BekleyenGuncelleme
{
    internal UpdateInfo Bilgi { get; }
    public string Surum { get; }

    internal BekleyenGuncelleme(UpdateInfo bilgi)
    {
        Bilgi = bilgi;
        // Only this version string is exposed; the UpdateInfo itself stays internal to the
        // assembly.
        Surum = bilgi.TargetFullRelease.Version.ToString();
    }
}

public sealed class VelopackGuncellemeServisi : IGuncellemeServisi
{
    private readonly UpdateManager _yonetici;              // null: Updates:Url yok veya yonetici olusturulamadi
    private readonly ILogger<VelopackGuncellemeServisi> _log;

    public VelopackGuncellemeServisi(IConfiguration cfg, ILogger<VelopackGuncellemeServisi> log)
    {
        _log = log;
        var url = cfg["Updates:Url"];
        if (string.IsNullOrWhiteSpace(url))
        {
            _log.LogInformation("Updates:Url tanımlı değil; otomatik güncelleme devre dışı.");
            return;
        }
        try { _yonetici = new UpdateManager(url); }
        catch (Exception ex) { _log.LogWarning(ex, "UpdateManager oluşturulamadı; otomatik güncelleme devre dışı."); }
    }

    public bool Kurulu => _yonetici?.IsInstalled ?? false;

    public async Task<BekleyenGuncelleme> KontrolEtAsync(CancellationToken ct = default)
    {
        // Covers both a null manager and an app that is not installed. Failures of the check are
        // logged and reported as null, never thrown.
        if (_yonetici is not { IsInstalled: true }) return null;
        try
        {
            var bilgi = await _yonetici.CheckForUpdatesAsync().ConfigureAwait(false);
            return bilgi is null ? null : new BekleyenGuncelleme(bilgi);
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Güncelleme kontrolü başarısız.");
            return null;
        }
    }

    /// <summary>
    /// With no manager this returns an already completed task, so callers can always await it.
    /// </summary>
    public Task IndirAsync(BekleyenGuncelleme guncelleme, Action<int> ilerleme = null, CancellationToken ct = default)
        => _yonetici?.DownloadUpdatesAsync(guncelleme.Bilgi, ilerleme, ct) ?? Task.CompletedTask;

    public void UygulaVeYenidenBaslat(BekleyenGuncelleme guncelleme)
        => _yonetici?.ApplyUpdatesAndRestart(guncelleme.Bilgi);

    /// <summary>
    /// Hands the update to Velopack to apply after this process exits, instead of restarting now.
    /// </summary>
    public void CikistaUygula(BekleyenGuncelleme guncelleme)
        => _yonetici?.WaitExitThenApplyUpdates(guncelleme.Bilgi, true, false);
}
