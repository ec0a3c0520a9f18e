/*
 * Holds one location and derives from its fields a display glyph, a map link from its coordinates,
 * and a three-line copy text.
 */
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Models;

/// Konumlardan biri. Paylaşım metni ve harita bağlantısı buradan çıkar.
public sealed record LorrelinKonum(
    string Ad,
    string AltBaslik,
    int GlyphKodu,
    string RenkKaynagi,
    string YumusakRenkKaynagi,
    double Enlem,
    double Boylam)
    : IErisimAdi
{
    /// <summary>
    /// GlyphKodu is treated as a Unicode code point; ConvertFromUtf32 throws for values outside the
    /// valid range or inside the surrogate range.
    /// </summary>
    public string Glyph => char.ConvertFromUtf32(GlyphKodu);

    public string HaritaUrl => Paylasim.HaritaKoordinatUrl(Enlem, Boylam);

    public string KopyalanacakMetin => string.Join(Environment.NewLine, Ad, AltBaslik, HaritaUrl);

    public string ErisimAdi => ErisimMetni.Birlestir(Ad, AltBaslik);
}
