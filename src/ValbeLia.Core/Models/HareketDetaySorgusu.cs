namespace ValbeLia.Core.Models;

/// <summary>
/// Tikla&gidince açılacak hareketlerin okunması için gereken kayıt anahtarı.
/// </summary>
public sealed record HareketDetaySorgusu(int EvrakTip, int Sira, string Seri)
{
    /// <summary>
    /// Ödeme makbuzlarının kalem ve cari hareket kayıtlarının EvrakTip değeri.
    /// </summary>
    public const int MakbuzEvrakTipi = 74;

    /// <summary>
    /// Bir grubun okunabilmesi için denenecek evrak tip zinciri. Sıra daima
    /// kendi değeriyle gider; önce gerçek EvrakTip, sonra 74 denenir.
    /// Grup zaten makbuzsa yalnız kendisi döner.
    /// </summary>
    public static IReadOnlyList<HareketDetaySorgusu> Zincir(HareketGrubu grup)
    {
        var ana = new HareketDetaySorgusu(grup.EvrakTip, grup.Sira, grup.Seri);

        // Without this branch a receipt group would get the same key twice.
        if (grup.EvrakTip == MakbuzEvrakTipi)
        {
            return [ana];
        }

        // The `with` copy keeps Sira and Seri and changes only EvrakTip, and the group's own type
        // stays first.
        return [ana, ana with { EvrakTip = MakbuzEvrakTipi }];
    }
}
