namespace ValbeLia.Core.Models;

/// <summary>
/// Acquirer'da ödemenin başlatılıp 3D formun üretildiği çağrının normalize çıktısı.
/// </summary>
public sealed record PosOdeme3dBaslatYaniti(
    // tüm akışın izi
    string OrderId,
    // tarayıcıyı 3D banka sayfasına yönlendiren form HTML'i
    string Html3dForm,
    // 3DS başarı/hata dönüş URL'leri
    string BasariUrl,
    string HataUrl);
