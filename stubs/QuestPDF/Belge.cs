// QuestPDF yerine geçen kütüphane (stand-in): QuestPDF'in kendisi değildir; yalnız bu programın
// çağırdığı ad alanları, türler ve üyeler vardır, bu programın çağrılarına göre yazıldı.
// Bu dosya: belge ve sayfa tanımı; sayfalara bölme, PDF (SKDocument) ve PNG (raster yüzey) üretimi.

using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using SkiaSharp;

namespace QuestPDF.Fluent;

public sealed class Document
{
    private readonly List<PageDescriptor> _sayfalar = [];

    private Document() { }

    private sealed class Kap(Document belge) : IDocumentContainer
    {
        public void Page(Action<PageDescriptor> handler)
        {
            var sayfa = new PageDescriptor();
            handler(sayfa);
            belge._sayfalar.Add(sayfa);
        }
    }

    public static Document Create(Action<IDocumentContainer> handler)
    {
        var belge = new Document();
        handler(new Kap(belge));
        return belge;
    }

    /// <summary>Belgeyi PDF olarak üretir.</summary>
    public byte[] GeneratePdf()
    {
        using var akis = new MemoryStream();
        using (var pdf = SKDocument.CreatePdf(akis))
        {
            Ciz((g, y) => pdf.BeginPage(g, y), pdf.EndPage);
            pdf.Close();
        }
        return akis.ToArray();
    }

    /// <summary>Her sayfayı ayrı bir PNG olarak üretir.</summary>
    public IEnumerable<byte[]> GenerateImages(ImageGenerationSettings settings)
    {
        var resimler = new List<byte[]>();
        float olcek = settings.RasterDpi / 72f;
        SKSurface? yuzey = null;
        Ciz((g, y) =>
        {
            var bilgi = new SKImageInfo(Math.Max(1, (int)Math.Ceiling(g * olcek)), Math.Max(1, (int)Math.Ceiling(y * olcek)),
                SKColorType.Rgba8888, SKAlphaType.Premul);
            yuzey = SKSurface.Create(bilgi) ?? throw new InvalidOperationException("Resim yüzeyi açılamadı.");
            yuzey.Canvas.Clear(SKColors.Transparent);
            yuzey.Canvas.Scale(olcek);
            return yuzey.Canvas;
        }, () =>
        {
            using var resim = yuzey!.Snapshot();
            using var veri = resim.Encode(SKEncodedImageFormat.Png, 100);
            resimler.Add(veri.ToArray());
            yuzey.Dispose();
        });
        return resimler;
    }

    /// <summary>Bütün sayfaları sırayla çizer; sayfa numarası belge boyunca artar.</summary>
    private void Ciz(Func<float, float, SKCanvas> sayfaAc, Action sayfaKapat)
    {
        var b = new Baglam { SayfaNo = 1 };
        foreach (var sayfa in _sayfalar) sayfa.Ciz(b, sayfaAc, sayfaKapat);
    }
}

public sealed class PageDescriptor
{
    /// <summary>Sürekli sayfanın (ContinuousSize) en fazla yüksekliği; içerik daha uzunsa yeni sayfaya geçer.</summary>
    private const float SurekliEnCok = 14400;

    private float _genislik = PageSizes.A4.Genislik;
    private float? _yukseklik = PageSizes.A4.Yukseklik;
    private float _sol, _ust, _sag, _alt;
    private string _renk = Colors.White;
    private TextStyle _stil = new();
    private readonly Yuva _baslik = new(), _icerik = new(), _altBilgi = new();

    internal PageDescriptor() { }

    public void Size(PageSize pageSize)
    {
        _genislik = pageSize.Genislik;
        _yukseklik = pageSize.Yukseklik;
    }

    /// <summary>
    /// The unit argument is ignored and the numbers are always taken as points, whereas QuestPDF
    /// converts them by the unit; the result is the same for Point, the only unit this stub
    /// defines.
    /// </summary>
    public void Size(float width, float height, Unit unit)
    {
        _genislik = width;
        _yukseklik = height;
    }

    /// <summary>Sabit genişlik; yükseklik içerik kadar.</summary>
    public void ContinuousSize(float width)
    {
        _genislik = width;
        _yukseklik = null;
    }

    /// <summary>
    /// As in Size, the unit is ignored here and the value is always used as points.
    /// </summary>
    public void Margin(float value, Unit unit = Unit.Point) => _sol = _ust = _sag = _alt = value;

    public void MarginVertical(float value) => _ust = _alt = value;

    public void MarginHorizontal(float value) => _sol = _sag = value;

    public void PageColor(string color) => _renk = color;

    public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => _stil = handler(new TextStyle());

    /// <summary>Her sayfanın başında yinelenir.</summary>
    public IContainer Header() => _baslik;

    /// <summary>Başlık ile alt bilgi arasında; sığmayan kısım sonraki sayfada sürer.</summary>
    public IContainer Content() => _icerik;

    /// <summary>Her sayfanın sonunda yinelenir.</summary>
    public IContainer Footer() => _altBilgi;

    internal void Ciz(Baglam b, Func<float, float, SKCanvas> sayfaAc, Action sayfaKapat)
    {
        var stil = _stil.Birlestir(new TextStyle { Boyut = 12, Renk = "#000000", Kalin = false, Hiza = 0 });
        _baslik.Hazirla(stil);
        _icerik.Hazirla(stil);
        _altBilgi.Hazirla(stil);

        float g = _genislik - _sol - _sag;
        float yukseklik = _yukseklik ?? SurekliYukseklik(b, g);
        float alan = yukseklik - _ust - _alt;
        var renk = SKColor.Parse(_renk);

        for (int adet = 0; ; adet++)
        {
            var ust = _baslik.Olc(b, g, alan);
            var alt = _altBilgi.Olc(b, g, alan - ust.Yukseklik);
            float icerikY = alan - ust.Yukseklik - alt.Yukseklik;
            var icerik = _icerik.Olc(b, g, icerikY);
            // Content that cannot be laid out throws InvalidOperationException in this stub, where
            // QuestPDF throws its own DocumentLayoutException.
            if (ust.Durum != Sigma.Tam || alt.Durum != Sigma.Tam || icerik.Durum == Sigma.Sigmaz || adet > 10000)
                throw new InvalidOperationException("Sayfa içeriği sayfaya sığmıyor.");

            b.Tuval = sayfaAc(_genislik, yukseklik);
            if (renk.Alpha > 0)
            {
                using var zemin = new SKPaint { Color = renk, Style = SKPaintStyle.Fill };
                b.Tuval.DrawRect(0, 0, _genislik, yukseklik, zemin);
            }
            b.Tuval.Save();
            b.Tuval.Translate(_sol, _ust);
            _baslik.Ciz(b, g, ust.Yukseklik);
            b.Tuval.Translate(0, ust.Yukseklik);
            _icerik.Ciz(b, g, icerikY);
            b.Tuval.Translate(0, icerikY);
            _altBilgi.Ciz(b, g, alt.Yukseklik);
            b.Tuval.Restore();
            sayfaKapat();
            b.SayfaNo++;

            if (icerik.Durum == Sigma.Tam) return;
        }
    }

    /// <summary>Sürekli sayfanın yüksekliği: kenarlar, başlık, içerik ve alt bilgi toplamı.</summary>
    private float SurekliYukseklik(Baglam b, float g)
    {
        float alan = SurekliEnCok - _ust - _alt;
        float ust = _baslik.Olc(b, g, alan).Yukseklik;
        float alt = _altBilgi.Olc(b, g, alan - ust).Yukseklik;
        var icerik = _icerik.Olc(b, g, alan - ust - alt);
        return icerik.Durum == Sigma.Tam ? _ust + ust + icerik.Yukseklik + alt + _alt : SurekliEnCok;
    }
}
