namespace ValbeLia.Core.Models;

/// <summary>
/// Cari hareketlerini ekstre için doğru sıraya koyar.
/// </summary>
public static class EkstreSirasi
{
    /// <summary>
    /// Uç yanıtındaki hareket listesini ters çevirerek kronolojik artan sıraya koyar;
    /// yanıt yoksa boş liste döner.
    /// </summary>
    public static IReadOnlyList<CariHareket> KronolojikArtan(IReadOnlyList<CariHareket>? ucYaniti)
    {
        if (ucYaniti is null)
        {
            return Array.Empty<CariHareket>();
        }
        var liste = new List<CariHareket>(ucYaniti);
        // Assumes the response lists the newest movement first.
        liste.Reverse();
        return liste;
    }

    /// <summary>
    /// Son hareketin ERP bakiyesi geldiyse onu, yoksa tüm hareketlerin
    /// Borc − Alacak toplamını döndürür.
    /// </summary>
    public static decimal GuncelBakiye(IReadOnlyList<CariHareket> artan)
    {
        if (artan is null || artan.Count == 0)
        {
            return 0;
        }

        // Example: Borc 300 and 200 with Alacak 100 give 400 when the last balance is null.
        return artan[^1].Bakiye ?? artan.Sum(h => h.Borc) - artan.Sum(h => h.Alacak);
    }
}
