// QuestPDF yerine geçen kütüphane (stand-in): QuestPDF'in kendisi değildir; yalnız bu programın
// çağırdığı ad alanları, türler ve üyeler vardır, bu programın çağrılarına göre yazıldı.
// Bu dosya: yazı öğesi (parçalar, satır kaydırma, hiza, parça zemini) ve yazı tipi seçimi.

using System.Collections.Concurrent;
using System.Globalization;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using SkiaSharp;

namespace QuestPDF;

/// <summary>Biçimli parçalardan oluşan yazı; genişliğe göre sözcük sözcük kaydırılır, bölünmeden tek parça yerleşir.</summary>
internal sealed class Yazi(List<TextSpanDescriptor> parcalar) : Eleman
{
    private sealed record Kosu(string Metin, bool Bosluk, float X, float G, SKFont Font, TextStyle Stil);

    private sealed class YaziSatiri
    {
        public readonly List<Kosu> Kosular = [];
        public float Genislik, Yukari, Asagi;

        public bool Bos => Kosular.Count == 0;

        public void Olcule(SKFont font)
        {
            Yukari = Math.Max(Yukari, -font.Metrics.Ascent);
            Asagi = Math.Max(Asagi, font.Metrics.Descent);
        }

        public void Ekle(string metin, bool bosluk, float g, SKFont font, TextStyle stil)
        {
            Olcule(font);
            Kosular.Add(new Kosu(metin, bosluk, Genislik, g, font, stil));
            Genislik += g;
        }

        public YaziSatiri SonBosluklariAt()
        {
            while (Kosular.Count > 0 && Kosular[^1].Bosluk)
            {
                Genislik -= Kosular[^1].G;
                Kosular.RemoveAt(Kosular.Count - 1);
            }
            return this;
        }
    }

    private List<TextStyle> _stiller = [];
    private List<(SKFont Asil, SKFont Yedek)> _fontlar = [];
    private float _hiza;
    private (float Genislik, int SayfaNo, List<YaziSatiri> Satirlar)? _onbellek;

    public override void Hazirla(TextStyle ust)
    {
        _stiller = parcalar.Select(p => p.Stil.Birlestir(ust)).ToList();
        _fontlar = _stiller.Select(Yazitipleri.Fontlar).ToList();
        _hiza = ust.Hiza ?? 0;
        _onbellek = null;
    }

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        var satirlar = Diz(b, genislik);
        float y = satirlar.Sum(s => s.Yukari + s.Asagi);
        // When the lines are taller than the space given, the whole text is reported as not
        // fitting; QuestPDF instead places the lines that fit and carries the rest over to the
        // next page.
        if (y > yukseklik + Pay) return Olcu.Sigmaz;
        return new(Sigma.Tam, satirlar.Max(s => s.Genislik), y);
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        float ust = 0;
        foreach (var satir in Diz(b, genislik))
        {
            float x0 = (genislik - satir.Genislik) * _hiza, taban = ust + satir.Yukari;
            foreach (var k in satir.Kosular)
            {
                if (k.Stil.Zemin is { } zemin)
                {
                    using var z = new SKPaint { Color = RenkCoz(zemin), Style = SKPaintStyle.Fill };
                    b.Tuval.DrawRect(x0 + k.X, taban + k.Font.Metrics.Ascent, k.G, k.Font.Metrics.Descent - k.Font.Metrics.Ascent, z);
                }
                if (k.Bosluk) continue;
                using var boya = new SKPaint { Color = RenkCoz(k.Stil.Renk ?? "#000000"), IsAntialias = true };
                b.Tuval.DrawText(k.Metin, x0 + k.X, taban, SKTextAlign.Left, k.Font, boya);
            }
            ust += satir.Yukari + satir.Asagi;
        }
    }

    /// <summary>Parçaları satırlara böler; sığmayan sözcük alt satıra, satırdan uzun sözcük harf harf bölünür.</summary>
    private List<YaziSatiri> Diz(Baglam b, float genislik)
    {
        bool sayfaNoVar = parcalar.Any(p => p is TextPageNumberDescriptor);
        if (_onbellek is { } o && o.Genislik == genislik && (!sayfaNoVar || o.SayfaNo == b.SayfaNo)) return o.Satirlar;

        var satirlar = new List<YaziSatiri>();
        var satir = new YaziSatiri();
        for (int i = 0; i < parcalar.Count; i++)
        {
            var (asil, yedek) = _fontlar[i];
            var stil = _stiller[i];
            string metin = parcalar[i] is TextPageNumberDescriptor
                ? b.SayfaNo.ToString(CultureInfo.InvariantCulture)
                : parcalar[i].Metin;
            satir.Olcule(asil);
            foreach (var parca in Parcala(metin))
            {
                if (parca == "\n")
                {
                    satirlar.Add(satir.SonBosluklariAt());
                    satir = new YaziSatiri();
                    satir.Olcule(asil);
                    continue;
                }
                var font = asil.ContainsGlyphs(parca) ? asil : yedek;
                bool bosluk = parca[0] == ' ';
                if (bosluk && satir.Bos) continue;
                string kalan = parca;
                float g = font.MeasureText(kalan);
                if (!bosluk && !satir.Bos && satir.Genislik + g > genislik + Pay)
                {
                    satirlar.Add(satir.SonBosluklariAt());
                    satir = new YaziSatiri();
                    satir.Olcule(asil);
                }
                while (!bosluk && g > genislik + Pay && kalan.Length > 1)
                {
                    int n = 1;
                    while (n + 1 < kalan.Length && font.MeasureText(kalan[..(n + 1)]) <= genislik) n++;
                    satir.Ekle(kalan[..n], false, font.MeasureText(kalan[..n]), font, stil);
                    satirlar.Add(satir);
                    satir = new YaziSatiri();
                    satir.Olcule(asil);
                    kalan = kalan[n..];
                    g = font.MeasureText(kalan);
                }
                satir.Ekle(kalan, bosluk, g, font, stil);
            }
        }
        if (!satir.Bos || satirlar.Count == 0) satirlar.Add(satir.SonBosluklariAt());

        _onbellek = (genislik, b.SayfaNo, satirlar);
        return satirlar;
    }

    /// <summary>Metni sözcüklere, boşluk dizilerine ve satır sonlarına ayırır.</summary>
    private static IEnumerable<string> Parcala(string metin)
    {
        metin = metin.Replace("\r", string.Empty, StringComparison.Ordinal);
        int i = 0;
        while (i < metin.Length)
        {
            if (metin[i] == '\n')
            {
                yield return "\n";
                i++;
                continue;
            }
            bool bosluk = metin[i] == ' ';
            int j = i;
            while (j < metin.Length && metin[j] != '\n' && (metin[j] == ' ') == bosluk) j++;
            yield return metin[i..j];
            i = j;
        }
    }
}

/// <summary>
/// Yazı tipi seçimi: istenen aile (kurulu değilse sistemin onun yerine önerdiği aile) Türkçe harfleri (İ, Ş, Ğ)
/// içeriyorsa o; değilse bu harfleri ve ₺'yi içeren kurulu bir yazı tipi (Linux'ta genellikle DejaVu Sans).
/// Asıl yazı tipinde olmayan harfli sözcükler (ör. ₺) o yedek yazı tipiyle yazılır. Kalın yüz yoksa harfler kalınlaştırılır.
/// </summary>
internal static class Yazitipleri
{
    private const string TurkceHarfler = "İŞĞışğ";
    private static readonly ConcurrentDictionary<(string? Aile, bool Kalin), (SKTypeface Asil, SKTypeface Yedek)> Yuzler = new();

    public static (SKFont Asil, SKFont Yedek) Fontlar(TextStyle stil)
    {
        bool kalin = stil.Kalin == true;
        var (asil, yedek) = Yuzler.GetOrAdd((stil.Aile, kalin), a => Bul(a.Aile, a.Kalin));
        return (Yap(asil), Yap(yedek));

        SKFont Yap(SKTypeface yuz) => new(yuz, stil.Boyut ?? 12)
        {
            Embolden = kalin && yuz.FontStyle.Weight < (int)SKFontStyleWeight.SemiBold,
            Subpixel = true,
            LinearMetrics = true, // ölçü çizimdeki gibi yuvarlanmamış ilerlemelerle
        };
    }

    private static (SKTypeface Asil, SKTypeface Yedek) Bul(string? aile, bool kalin)
    {
        var stil = kalin ? SKFontStyle.Bold : SKFontStyle.Normal;
        var yonetici = SKFontManager.Default;
        var yedek = yonetici.MatchCharacter(null, stil, null, '₺') is { } y
            ? yonetici.MatchFamily(y.FamilyName, stil) ?? y
            : SKTypeface.FromFamilyName(null, stil);
        var asil = SKTypeface.FromFamilyName(aile, stil);
        if (asil.FontStyle.Weight < stil.Weight) asil = yonetici.MatchFamily(asil.FamilyName, stil) ?? asil;
        using var font = new SKFont(asil);
        return (font.ContainsGlyphs(TurkceHarfler) ? asil : yedek, yedek);
    }
}
