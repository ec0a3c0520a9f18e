namespace ValbeLia.Api.Client;

/// <summary>
/// Portal API istemcisinin ayarları (<c>AddPortalApiClient</c> ile verilir).
/// </summary>
public sealed class LorrelinApiOptions
{
    /// <summary>API kök adresi; yol öneki taşıyabilir (ör. <c>https://sunucu/api</c>).</summary>
    public string BaseUrl { get; set; } = string.Empty;

    /// <summary>Her isteğe <c>X-Api-Key</c> olarak basılan uygulama anahtarı.</summary>
    public string ApiKey { get; set; } = string.Empty;

    /// <summary><c>X-App-Version</c>; sunucu eski sürüme 426 döner.</summary>
    public string AppVersion { get; set; } = "0.0.0";

    /// <summary><c>X-App-Id</c>; sunucu güncelleme adresini buna göre seçer.</summary>
    public string AppId { get; set; } = "valbelia";
}
