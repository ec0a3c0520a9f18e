namespace ValbeLia.Core.Util;

/// <summary>Müşteri logosunun belgede/ekranda kaplayacağı boyut.</summary>
public static class LogoOlcu
{
    /// <summary>Logo boyutu (pt ya da px; hedef alanın birimiyle aynı).</summary>
    public readonly record struct Olcu(float Genislik, float Yukseklik);

    /// <summary>
    /// En-boy oranı korunarak yaklaşık <paramref name="hedefAlan"/> alan kaplayan boyut; genişlik ve
    /// yükseklik sınırları aşılırsa oran korunarak küçültülür. Piksel ölçüsü geçersizse null.
    /// </summary>
    public static Olcu? Hesapla(int genislik, int yukseklik, double hedefAlan, double maxGenislik, double maxYukseklik)
    {
        if (genislik <= 0 || yukseklik <= 0 || hedefAlan <= 0) return null;

        var oran = (double)genislik / yukseklik;
        // Chosen so that g × y equals hedefAlan and g / y keeps the ratio. Example: 200×100 px
        // with area 5000 gives oran 2, g 100, y 50.
        var g = Math.Sqrt(hedefAlan * oran);
        var y = g / oran;
        // Capped at 1, so the limits only ever shrink the size and never enlarge it past the
        // target area.
        var kucult = Math.Min(1.0, Math.Min(maxGenislik / g, maxYukseklik / y));
        return new Olcu((float)(g * kucult), (float)(y * kucult));
    }
}
