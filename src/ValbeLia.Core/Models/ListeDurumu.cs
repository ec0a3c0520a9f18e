namespace ValbeLia.Core.Models;

/// <summary>
/// Liste ekranının görünür durumu: yükleme, hata, bayat veri, boş liste ve arama sonucu.
/// <paramref name="HamSayi"/> gelen kayıt sayısı, <paramref name="GorunenSayi"/> aramadan sonra kalan sayıdır.
/// </summary>
public readonly record struct ListeDurumu(
    bool IsLoading,
    bool VeriYuklendi,
    string? HataMesaji,
    int? HataKodu,
    int HamSayi,
    int GorunenSayi)
{
    /// <summary>Servis 403/404 döndü ve elde veri yok: modül bu hesap için henüz hazır değil.</summary>
    public bool ModulHazirDegil => HataKodu is 403 or 404 && HamSayi == 0;

    /// <summary>Gösterilecek veri olmadan gerçek bir hata.</summary>
    public bool GercekHataVar => HataMesaji is not null && HamSayi == 0 && !ModulHazirDegil;

    /// <summary>Eski veri duruyor ama son yenileme başarısız oldu.</summary>
    public bool BayatVeriVar => HataMesaji is not null && HamSayi > 0 && !ModulHazirDegil;

    /// <summary>Yükleme bitti, hata yok, kayıt da yok.</summary>
    public bool HicKayitYok => !IsLoading && VeriYuklendi && HamSayi == 0 && HataMesaji is null && !ModulHazirDegil;

    /// <summary>Kayıt var ama aramaya uyan yok.</summary>
    public bool AramaSonucsuz => HamSayi > 0 && GorunenSayi == 0;

    /// <summary>
    /// Depends only on GorunenSayi. The list stays visible alongside the stale-data and
    /// background-refresh states, and is false whenever AramaSonucsuz is true.
    /// </summary>
    public bool ListeVar => GorunenSayi > 0;

    /// <summary>Aranacak kayıt varsa arama kutusu gösterilir.</summary>
    public bool AramaKutusuVar => HamSayi > 0;

    /// <summary>Eldeki liste gösterilirken arkada yenileniyor.</summary>
    public bool ArkaPlanYenileme => IsLoading && HamSayi > 0;
}
