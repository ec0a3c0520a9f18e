using Microsoft.Windows.AppLifecycle;
using Velopack;
using Velopack.Sources;

namespace ValbeLia.Desktop.Services;

/// <summary>Velopack tabanli otomatik guncelleme: denetleme, indirme, uygulama ve
/// yeniden baslatma.</summary>
public interface IGuncellemeServisi
{
    /// <summary>Velopack tarafindan kurulmus bir uygulama mi?</summary>
    bool Kurulu { get; }
    /// <summary>
    /// The nullable result is the only source of the update that IndirAsync and the apply methods
    /// require.
    /// </summary>
    Task<BekleyenGuncelleme?> KontrolEtAsync(CancellationToken ct = default);
    /// <summary>
    /// Must finish before UygulaVeYenidenBaslat or CikistaUygula, which both apply an already
    /// downloaded update.
    /// </summary>
    Task IndirAsync(BekleyenGuncelleme guncelleme, Action<int>? ilerleme = null, CancellationToken ct = default);
    /// <summary>Indirilmis guncellemeyi uygular ve uygulamayi yeniden baslatir.</summary>
    void UygulaVeYenidenBaslat(BekleyenGuncelleme guncelleme);
    /// <summary>Bekleyen guncellemeyi uygulama kapandiginda uygulanmak uzere birakir.</summary>
    void CikistaUygula(BekleyenGuncelleme guncelleme);
}
