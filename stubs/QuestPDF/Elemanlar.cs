// QuestPDF yerine geçen kütüphane (stand-in): QuestPDF'in kendisi değildir; yalnız bu programın
// çağırdığı ad alanları, türler ve üyeler vardır, bu programın çağrılarına göre yazıldı.
// Bu dosya: yerleşim öğeleri. Her öğe önce ölçülür (Olc: verilen alana ne kadarı sığar), sonra
// çizilir (Ciz: sığanı çizer, sayfaya sığmayan kısım için durumunu bir sonraki sayfaya saklar).

using QuestPDF.Infrastructure;
using SkiaSharp;

namespace QuestPDF;

/// <summary>Ölçüm sonucu: hiç sığmadı, bir kısmı sığdı (devamı sonraki sayfada) ya da tamamı sığdı.</summary>
internal enum Sigma { Sigmaz, Kismi, Tam }

internal readonly record struct Olcu(Sigma Durum, float Genislik, float Yukseklik)
{
    public static readonly Olcu Sigmaz = new(Sigma.Sigmaz, 0, 0);
}

/// <summary>Çizim sırasında ortak bilgiler.</summary>
internal sealed class Baglam
{
    public SKCanvas Tuval = null!;
    public int SayfaNo;
}

internal abstract class Eleman
{
    /// <summary>Yuvarlama payı: ölçülen yükseklik, çizimde yeniden ölçülürken sığmış sayılsın.</summary>
    protected const float Pay = 0.01f;

    /// <summary>Çizimden önce yazı biçimini aşağı dağıtır.</summary>
    public abstract void Hazirla(TextStyle ust);

    public abstract Olcu Olc(Baglam b, float genislik, float yukseklik);

    /// <summary>Tuvalin o anki başlangıç noktasına, verilen alana çizer.</summary>
    public abstract void Ciz(Baglam b, float genislik, float yukseklik);

    protected static void Kaydir(Baglam b, float x, float y, Action ciz)
    {
        b.Tuval.Save();
        b.Tuval.Translate(x, y);
        ciz();
        b.Tuval.Restore();
    }

    protected static SKColor RenkCoz(string renk) => SKColor.Parse(renk);
}

/// <summary>İçi boş kap.</summary>
internal sealed class Bos : Eleman
{
    public static readonly Bos Ornek = new();

    public override void Hazirla(TextStyle ust) { }
    public override Olcu Olc(Baglam b, float genislik, float yukseklik) => new(Sigma.Tam, 0, 0);
    public override void Ciz(Baglam b, float genislik, float yukseklik) { }
}

/// <summary>Tek çocuklu öğe; kendisi de bir kaptır (akıcı zincir çocuğuna iner).</summary>
internal abstract class Sarmal : Eleman, IContainer
{
    public Eleman Cocuk = Bos.Ornek;

    public override void Hazirla(TextStyle ust) => Cocuk.Hazirla(ust);
    public override Olcu Olc(Baglam b, float genislik, float yukseklik) => Cocuk.Olc(b, genislik, yukseklik);
    public override void Ciz(Baglam b, float genislik, float yukseklik) => Cocuk.Ciz(b, genislik, yukseklik);
}

/// <summary>Sayfa bölümü, sütun/satır/katman öğesi: olduğu gibi geçirir.</summary>
internal class Yuva : Sarmal { }

internal sealed class Hucre : Yuva, ITableCellContainer
{
    /// <summary>
    /// Only a column span exists on table cells in this stub, and Tablo.Diz caps it at the column
    /// count; QuestPDF cells also take a row span, which is missing here.
    /// </summary>
    public int Yayilma = 1;
}

internal sealed class Dolgu : Sarmal
{
    public float Sol, Ust, Sag, Alt;

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        float g = genislik - Sol - Sag, y = yukseklik - Ust - Alt;
        if (g < -Pay || y < -Pay) return Olcu.Sigmaz;
        var o = Cocuk.Olc(b, Math.Max(0, g), Math.Max(0, y));
        return o.Durum == Sigma.Sigmaz ? o : o with { Genislik = o.Genislik + Sol + Sag, Yukseklik = o.Yukseklik + Ust + Alt };
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik) =>
        Kaydir(b, Sol, Ust, () => Cocuk.Ciz(b, Math.Max(0, genislik - Sol - Sag), Math.Max(0, yukseklik - Ust - Alt)));
}

/// <summary>Genişlik/yükseklik sınırları (Width, Height, MaxWidth).</summary>
internal sealed class Boyut : Sarmal
{
    public float? EnAzG, EnCokG, EnAzY, EnCokY;

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        if (EnAzG > genislik + Pay || EnAzY > yukseklik + Pay) return Olcu.Sigmaz;
        var o = Cocuk.Olc(b, Math.Min(genislik, EnCokG ?? genislik), Math.Min(yukseklik, EnCokY ?? yukseklik));
        if (o.Durum == Sigma.Sigmaz) return o;
        return o with { Genislik = Sinirla(o.Genislik, EnAzG, EnCokG), Yukseklik = Sinirla(o.Yukseklik, EnAzY, EnCokY) };
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik) =>
        Cocuk.Ciz(b, Math.Min(genislik, EnCokG ?? genislik), Math.Min(yukseklik, EnCokY ?? yukseklik));

    private static float Sinirla(float v, float? enAz, float? enCok) => Math.Min(Math.Max(v, enAz ?? v), enCok ?? v);
}

/// <summary>Çocuğu kendi ölçüsüyle alanın soluna/ortasına/sağına, dikeyde ortaya koyar.</summary>
internal sealed class Hiza : Sarmal
{
    public float? Yatay, Dikey;

    public override void Hazirla(TextStyle ust) =>
        Cocuk.Hazirla(Yatay is { } h ? new TextStyle { Hiza = h }.Birlestir(ust) : ust);

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        var o = Cocuk.Olc(b, genislik, yukseklik);
        if (o.Durum == Sigma.Sigmaz) return;
        float x = Yatay is { } h ? (genislik - o.Genislik) * h : 0;
        float y = Dikey is { } d ? (yukseklik - o.Yukseklik) * d : 0;
        Kaydir(b, x, y, () => Cocuk.Ciz(b, Yatay.HasValue ? o.Genislik : genislik, Dikey.HasValue ? o.Yukseklik : yukseklik));
    }
}

internal sealed class Zemin(string renk) : Sarmal
{
    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        using var boya = new SKPaint { Color = RenkCoz(renk), Style = SKPaintStyle.Fill };
        b.Tuval.DrawRect(0, 0, genislik, yukseklik, boya);
        Cocuk.Ciz(b, genislik, yukseklik);
    }
}

/// <summary>Sol ve alt kenar çizgisi; alanın içine, çocuğun üstüne çizilir.</summary>
internal sealed class Kenarlik : Sarmal
{
    /// <summary>
    /// Only left and bottom border widths exist in this stub, while QuestPDF also offers top and
    /// right borders.
    /// </summary>
    public float Sol, Alt;
    public string Renk = "#000000";

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        Cocuk.Ciz(b, genislik, yukseklik);
        using var boya = new SKPaint { Color = RenkCoz(Renk), Style = SKPaintStyle.Fill };
        if (Sol > 0) b.Tuval.DrawRect(0, 0, Sol, yukseklik, boya);
        if (Alt > 0) b.Tuval.DrawRect(0, yukseklik - Alt, genislik, Alt, boya);
    }
}

internal sealed class VarsayilanStil(TextStyle stil) : Sarmal
{
    public override void Hazirla(TextStyle ust) => Cocuk.Hazirla(stil.Birlestir(ust));
}

/// <summary>Öğeleri alt alta dizer; sayfaya sığmayan öğelerden sonraki sayfada devam eder.</summary>
internal sealed class Sutun(List<Yuva> ogeler) : Eleman
{
    private int _ilk;

    public override void Hazirla(TextStyle ust) => ogeler.ForEach(o => o.Hazirla(ust));

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        float toplam = 0, enGenis = 0;
        for (int i = _ilk; i < ogeler.Count; i++)
        {
            var o = ogeler[i].Olc(b, genislik, Math.Max(0, yukseklik - toplam));
            if (o.Durum == Sigma.Sigmaz)
                return i == _ilk ? Olcu.Sigmaz : new(Sigma.Kismi, enGenis, toplam);
            toplam += o.Yukseklik;
            enGenis = Math.Max(enGenis, o.Genislik);
            if (o.Durum == Sigma.Kismi) return new(Sigma.Kismi, enGenis, toplam);
        }
        return new(Sigma.Tam, enGenis, toplam);
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        float ust = 0;
        while (_ilk < ogeler.Count)
        {
            var oge = ogeler[_ilk];
            var o = oge.Olc(b, genislik, Math.Max(0, yukseklik - ust));
            if (o.Durum == Sigma.Sigmaz) return;
            Kaydir(b, 0, ust, () => oge.Ciz(b, genislik, o.Yukseklik));
            ust += o.Yukseklik;
            if (o.Durum == Sigma.Kismi) return;
            _ilk++;
        }
        _ilk = 0;
    }
}

internal sealed record SatirOgesi(Yuva Yuva, bool Sabit, float Deger);

/// <summary>Öğeleri yan yana dizer: sabit genişlikliler önce, kalan genişlik paylarına göre bölünür.</summary>
internal sealed class Satir(List<SatirOgesi> ogeler) : Eleman
{
    private readonly bool[] _bitti = new bool[ogeler.Count];

    public override void Hazirla(TextStyle ust) => ogeler.ForEach(o => o.Yuva.Hazirla(ust));

    private float[] Genislikler(float genislik)
    {
        float sabit = ogeler.Where(o => o.Sabit).Sum(o => o.Deger);
        float pay = ogeler.Where(o => !o.Sabit).Sum(o => o.Deger);
        float kalan = Math.Max(0, genislik - sabit);
        return ogeler.Select(o => o.Sabit ? o.Deger : pay > 0 ? kalan * o.Deger / pay : 0).ToArray();
    }

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        var g = Genislikler(genislik);
        float enYuksek = 0;
        bool kismi = false;
        for (int i = 0; i < ogeler.Count; i++)
        {
            if (_bitti[i]) continue;
            var o = ogeler[i].Yuva.Olc(b, g[i], yukseklik);
            if (o.Durum == Sigma.Sigmaz) return Olcu.Sigmaz;
            enYuksek = Math.Max(enYuksek, o.Yukseklik);
            kismi |= o.Durum == Sigma.Kismi;
        }
        return new(kismi ? Sigma.Kismi : Sigma.Tam, genislik, enYuksek);
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        var g = Genislikler(genislik);
        float x = 0;
        for (int i = 0; i < ogeler.Count; i++)
        {
            var oge = ogeler[i].Yuva;
            float gi = g[i];
            if (!_bitti[i])
            {
                var o = oge.Olc(b, gi, yukseklik);
                if (o.Durum != Sigma.Sigmaz) Kaydir(b, x, 0, () => oge.Ciz(b, gi, yukseklik));
                _bitti[i] = o.Durum == Sigma.Tam;
            }
            x += gi;
        }
        if (_bitti.All(v => v)) Array.Clear(_bitti);
    }
}

/// <summary>Üst üste katmanlar: boyutu birincil katman belirler, hepsi aynı alana bildirim sırasıyla çizilir.</summary>
internal sealed class Katmanlar(List<Yuva> ogeler, Yuva birincil) : Eleman
{
    public override void Hazirla(TextStyle ust) => ogeler.ForEach(o => o.Hazirla(ust));

    public override Olcu Olc(Baglam b, float genislik, float yukseklik) => birincil.Olc(b, genislik, yukseklik);

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        foreach (var oge in ogeler)
            if (oge == birincil || oge.Olc(b, genislik, yukseklik).Durum != Sigma.Sigmaz)
                oge.Ciz(b, genislik, yukseklik);
    }
}

/// <summary>
/// Tablo: sabit ve paylı sütunlar; hücreler soldan sağa, satır satır yerleşir (sütun yayılmasıyla).
/// Başlık satırı her sayfada yinelenir; sayfaya sığmayan satırlar sonraki sayfaya geçer.
/// </summary>
internal sealed class Tablo(List<(bool Sabit, float Deger)> sutunlar, List<Hucre> baslikHucreleri, List<Hucre> hucreler) : Eleman
{
    private sealed record Yer(Hucre Hucre, int Sutun, int Yayilma);

    private readonly List<List<Yer>> _baslik = Diz(baslikHucreleri, sutunlar.Count);
    private readonly List<List<Yer>> _satirlar = Diz(hucreler, sutunlar.Count);
    private int _ilk;

    private static List<List<Yer>> Diz(List<Hucre> liste, int sutunSayisi)
    {
        var satirlar = new List<List<Yer>>();
        List<Yer>? satir = null;
        int sutun = 0;
        foreach (var h in liste)
        {
            int yayilma = Math.Min(h.Yayilma, Math.Max(1, sutunSayisi));
            if (satir is null || sutun + yayilma > sutunSayisi)
            {
                satir = [];
                satirlar.Add(satir);
                sutun = 0;
            }
            satir.Add(new Yer(h, sutun, yayilma));
            sutun += yayilma;
        }
        return satirlar;
    }

    public override void Hazirla(TextStyle ust)
    {
        foreach (var yer in _baslik.Concat(_satirlar).SelectMany(s => s)) yer.Hucre.Hazirla(ust);
    }

    private float[] Solar(float genislik)
    {
        float sabit = sutunlar.Where(s => s.Sabit).Sum(s => s.Deger);
        float pay = sutunlar.Where(s => !s.Sabit).Sum(s => s.Deger);
        float kalan = Math.Max(0, genislik - sabit);
        var g = sutunlar.Select(s => s.Sabit ? s.Deger : pay > 0 ? kalan * s.Deger / pay : 0).ToArray();
        var x = new float[g.Length + 1];
        for (int i = 0; i < g.Length; i++) x[i + 1] = x[i] + g[i];
        return x;
    }

    /// <summary>Satırın yüksekliği; hücrelerinden biri kalan yüksekliğe tam sığmıyorsa null.</summary>
    private static float? SatirYuksekligi(Baglam b, List<Yer> satir, float[] x, float kalan)
    {
        float y = 0;
        foreach (var yer in satir)
        {
            var o = yer.Hucre.Olc(b, x[yer.Sutun + yer.Yayilma] - x[yer.Sutun], kalan);
            if (o.Durum != Sigma.Tam) return null;
            y = Math.Max(y, o.Yukseklik);
        }
        return y;
    }

    /// <summary>Bu sayfaya çizilecek satırların yükseklikleri (önce başlık satırları); hiçbir gövde satırı sığmazsa null.</summary>
    private (List<float> Baslik, List<float> Govde)? Yerlestir(Baglam b, float[] x, float yukseklik)
    {
        float kalan = yukseklik;
        var baslik = new List<float>();
        foreach (var satir in _baslik)
        {
            if (SatirYuksekligi(b, satir, x, kalan) is not { } y) return null;
            baslik.Add(y);
            kalan -= y;
        }
        var govde = new List<float>();
        for (int i = _ilk; i < _satirlar.Count; i++)
        {
            if (SatirYuksekligi(b, _satirlar[i], x, kalan) is not { } y) break;
            govde.Add(y);
            kalan -= y;
        }
        if (govde.Count == 0 && _ilk < _satirlar.Count) return null;
        return (baslik, govde);
    }

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        var x = Solar(genislik);
        if (Yerlestir(b, x, yukseklik) is not { } yer) return Olcu.Sigmaz;
        var durum = _ilk + yer.Govde.Count < _satirlar.Count ? Sigma.Kismi : Sigma.Tam;
        return new(durum, genislik, yer.Baslik.Sum() + yer.Govde.Sum());
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        var x = Solar(genislik);
        if (Yerlestir(b, x, yukseklik) is not { } yer) return;
        float ust = 0;
        for (int i = 0; i < _baslik.Count; i++)
        {
            SatirCiz(b, _baslik[i], x, ust, yer.Baslik[i]);
            ust += yer.Baslik[i];
        }
        foreach (var y in yer.Govde)
        {
            SatirCiz(b, _satirlar[_ilk], x, ust, y);
            ust += y;
            _ilk++;
        }
        if (_ilk >= _satirlar.Count) _ilk = 0;
    }

    private static void SatirCiz(Baglam b, List<Yer> satir, float[] x, float ust, float yukseklik)
    {
        foreach (var yer in satir)
        {
            float g = x[yer.Sutun + yer.Yayilma] - x[yer.Sutun];
            Kaydir(b, x[yer.Sutun], ust, () => yer.Hucre.Ciz(b, g, yukseklik));
        }
    }
}

/// <summary>Resim: en-boy oranı korunarak alanın genişliğini doldurur; alan alçaksa yüksekliğe sığacak kadar küçülür.</summary>
internal sealed class Resim(SKImage resim) : Eleman
{
    public override void Hazirla(TextStyle ust) { }

    private float Olcek(float genislik, float yukseklik) =>
        Math.Min(genislik / resim.Width, yukseklik / resim.Height);

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        float o = Olcek(genislik, yukseklik);
        return new(Sigma.Tam, resim.Width * o, resim.Height * o);
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        float o = Olcek(genislik, yukseklik);
        using var boya = new SKPaint { IsAntialias = true };
        b.Tuval.DrawImage(resim, SKRect.Create(0, 0, resim.Width * o, resim.Height * o),
            new SKSamplingOptions(SKCubicResampler.Mitchell), boya);
    }
}

/// <summary>SVG: resim gibi alanına sığdırılır.</summary>
internal sealed class SvgResim(SKPicture resim) : Eleman
{
    public override void Hazirla(TextStyle ust) { }

    private float Olcek(float genislik, float yukseklik)
    {
        var r = resim.CullRect;
        return r.Width <= 0 || r.Height <= 0 ? 0 : Math.Min(genislik / r.Width, yukseklik / r.Height);
    }

    public override Olcu Olc(Baglam b, float genislik, float yukseklik)
    {
        float o = Olcek(genislik, yukseklik);
        return new(Sigma.Tam, resim.CullRect.Width * o, resim.CullRect.Height * o);
    }

    public override void Ciz(Baglam b, float genislik, float yukseklik)
    {
        float o = Olcek(genislik, yukseklik);
        b.Tuval.Save();
        b.Tuval.Scale(o);
        b.Tuval.Translate(-resim.CullRect.Left, -resim.CullRect.Top);
        b.Tuval.DrawPicture(resim);
        b.Tuval.Restore();
    }
}
