/*
 * Creates one WebView2 environment, with its user data folder under local application data, and
 * hands it to WebView2 controls. The first call to OrtamAsync stores the creation task, so Isit
 * and every later KontrolHazirlaAsync await that same task. If creation fails, the result is null
 * and controls fall back to the default environment.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using WVCoreWebView2Environment = Microsoft.Web.WebView2.Core.CoreWebView2Environment;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// WebView2 ortamı yalnız bir kez kurulur.
/// CreateWithOptionsAsync sonucu önbelleklenir: her kullanımda yeniden
/// Chromium süreci başlatılmaz.
/// </summary>
public sealed class WebView2Ortam
{
    private Task<WVCoreWebView2Environment>? _ortam;

    /// <summary>
    /// The task is cached, not its result, so later callers await the same creation. A null result
    /// also stays cached and creation is not attempted again.
    /// </summary>
    public Task<WVCoreWebView2Environment> OrtamAsync() => _ortam ??= OlusturAsync();

    /// <summary>WebView2 ortamı önceden kurularak ısıtılır.</summary>
    public void Isit() => OrtamAsync();

    private static async Task<WVCoreWebView2Environment> OlusturAsync()
    {
        try
        {
            var kullaniciVerileri = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ValbeLia", "WebView2");
            // The folder must exist before the environment is created with it. CreateDirectory
            // does nothing when the folder is already there.
            Directory.CreateDirectory(kullaniciVerileri);
            return await WVCoreWebView2Environment.CreateWithOptionsAsync(
                browserExecutableFolder: string.Empty,
                userDataFolder: kullaniciVerileri,
                new CoreWebView2EnvironmentOptions());
        }
        catch
        {
            // Ortam kurulamazsa null döner; kontrol varsayılan ortamla hazırlanır.
            return null!;
        }
    }

    public async Task KontrolHazirlaAsync(WebView2 kontrol)
    {
        var ortam = await OrtamAsync().ConfigureAwait(true);
        if (ortam is not null)
            await kontrol.EnsureCoreWebView2Async(ortam);
        else
            await kontrol.EnsureCoreWebView2Async();
    }
}
