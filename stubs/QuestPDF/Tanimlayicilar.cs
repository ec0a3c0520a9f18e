// QuestPDF yerine geçen kütüphane (stand-in): QuestPDF'in kendisi değildir; yalnız bu programın
// çağırdığı ad alanları, türler ve üyeler vardır, bu programın çağrılarına göre yazıldı.
// Bu dosya: kapların akıcı yöntemleri ve sütun/satır/katman/tablo/yazı/resim tanımlayıcıları.

using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent;

public static class ContainerExtensions
{
    /// <summary>Kabın içine öğeyi koyar; öğe tek çocuklu bir sarmalsa, zincir onun içinden sürer.</summary>
    private static T Koy<T>(IContainer kap, T eleman) where T : Eleman
    {
        ((Sarmal)kap).Cocuk = eleman;
        // The assignment above replaces any child the container already had, so a second element
        // placed into the same container silently drops the first; QuestPDF throws a compose
        // exception in that case.
        return eleman;
    }

    public static IContainer Element(this IContainer container, Func<IContainer, IContainer> handler) => handler(container);

    public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
    {
        var d = new ColumnDescriptor();
        handler(d);
        Koy(container, new Sutun(d.Ogeler));
    }

    public static void Row(this IContainer container, Action<RowDescriptor> handler)
    {
        var d = new RowDescriptor();
        handler(d);
        Koy(container, new Satir(d.Ogeler));
    }

    public static void Layers(this IContainer container, Action<LayersDescriptor> handler)
    {
        var d = new LayersDescriptor();
        handler(d);
        // Without a PrimaryLayer call an empty slot stands in as the primary layer, and a second
        // PrimaryLayer call simply replaces it while both stay in the layer list; QuestPDF instead
        // throws unless exactly one primary layer is defined.
        Koy(container, new Katmanlar(d.Ogeler, d.Birincil ?? new Yuva()));
    }

    public static void Table(this IContainer container, Action<TableDescriptor> handler)
    {
        var d = new TableDescriptor();
        handler(d);
        Koy(container, new Tablo(d.Sutunlar, d.BaslikHucreleri, d.Hucreler));
    }

    public static TextSpanDescriptor Text(this IContainer container, string? text)
    {
        var parca = new TextSpanDescriptor(text ?? string.Empty);
        Koy(container, new Yazi([parca]));
        return parca;
    }

    public static void Text(this IContainer container, Action<TextDescriptor> content)
    {
        var d = new TextDescriptor();
        content(d);
        Koy(container, new Yazi(d.Parcalar));
    }

    public static ImageDescriptor Image(this IContainer container, byte[] imageData)
    {
        Koy(container, new Resim(SkiaSharp.SKImage.FromEncodedData(imageData)
            ?? throw new ArgumentException("Resim çözülemedi.", nameof(imageData))));
        return new ImageDescriptor();
    }

    public static SvgImageDescriptor Svg(this IContainer container, SvgImage image)
    {
        Koy(container, new SvgResim(image.Resim));
        return new SvgImageDescriptor();
    }

    public static IContainer AlignLeft(this IContainer container) => Koy(container, new Hiza { Yatay = 0 });

    public static IContainer AlignCenter(this IContainer container) => Koy(container, new Hiza { Yatay = 0.5f });

    public static IContainer AlignRight(this IContainer container) => Koy(container, new Hiza { Yatay = 1 });

    public static IContainer AlignMiddle(this IContainer container) => Koy(container, new Hiza { Dikey = 0.5f });

    public static IContainer PaddingTop(this IContainer container, float value) => Koy(container, new Dolgu { Ust = value });

    public static IContainer PaddingBottom(this IContainer container, float value) => Koy(container, new Dolgu { Alt = value });

    public static IContainer PaddingRight(this IContainer container, float value) => Koy(container, new Dolgu { Sag = value });

    public static IContainer PaddingVertical(this IContainer container, float value) =>
        Koy(container, new Dolgu { Ust = value, Alt = value });

    public static IContainer PaddingHorizontal(this IContainer container, float value) =>
        Koy(container, new Dolgu { Sol = value, Sag = value });

    public static IContainer Width(this IContainer container, float value) =>
        Koy(container, new Boyut { EnAzG = value, EnCokG = value });

    public static IContainer Height(this IContainer container, float value) =>
        Koy(container, new Boyut { EnAzY = value, EnCokY = value });

    public static IContainer MaxWidth(this IContainer container, float value) => Koy(container, new Boyut { EnCokG = value });

    public static IContainer Background(this IContainer container, string color) => Koy(container, new Zemin(color));

    /// <summary>Hemen önceki kenarlık öğesine eklenir (BorderColor da onu boyar); yoksa yeni kenarlık açılır.</summary>
    public static IContainer BorderBottom(this IContainer container, float value)
    {
        var k = container as Kenarlik ?? Koy(container, new Kenarlik());
        k.Alt = value;
        return k;
    }

    public static IContainer BorderLeft(this IContainer container, float value)
    {
        var k = container as Kenarlik ?? Koy(container, new Kenarlik());
        k.Sol = value;
        return k;
    }

    public static IContainer BorderColor(this IContainer container, string color)
    {
        // On a container that is not a border this stub does nothing and returns it unchanged,
        // whereas QuestPDF adds a new border element carrying the color, which later BorderBottom
        // or BorderLeft calls then give a width.
        if (container is Kenarlik k) k.Renk = color;
        return container;
    }

    public static IContainer DefaultTextStyle(this IContainer container, Func<TextStyle, TextStyle> handler) =>
        Koy(container, new VarsayilanStil(handler(new TextStyle())));

    public static ITableCellContainer ColumnSpan(this ITableCellContainer container, uint value)
    {
        ((Hucre)container).Yayilma = (int)Math.Max(1, value);
        return container;
    }
}

public sealed class ColumnDescriptor
{
    internal readonly List<Yuva> Ogeler = [];

    internal ColumnDescriptor() { }

    public IContainer Item()
    {
        var y = new Yuva();
        Ogeler.Add(y);
        return y;
    }
}

public sealed class RowDescriptor
{
    internal readonly List<SatirOgesi> Ogeler = [];

    internal RowDescriptor() { }

    /// <summary>Sabit öğelerden artan genişlikten pay alan öğe (pay 1).</summary>
    public IContainer RelativeItem()
    {
        var o = new SatirOgesi(new Yuva(), false, 1);
        Ogeler.Add(o);
        return o.Yuva;
    }

    public IContainer ConstantItem(float size)
    {
        var o = new SatirOgesi(new Yuva(), true, size);
        Ogeler.Add(o);
        return o.Yuva;
    }
}

public sealed class LayersDescriptor
{
    internal readonly List<Yuva> Ogeler = [];
    internal Yuva? Birincil;

    internal LayersDescriptor() { }

    /// <summary>Boyutu belirleyen katman.</summary>
    public IContainer PrimaryLayer()
    {
        Birincil = new Yuva();
        Ogeler.Add(Birincil);
        return Birincil;
    }

    /// <summary>Birincil katmanın alanına çizilen ek katman.</summary>
    public IContainer Layer()
    {
        var y = new Yuva();
        Ogeler.Add(y);
        return y;
    }
}

public sealed class TableColumnsDefinitionDescriptor
{
    internal readonly List<(bool Sabit, float Deger)> Sutunlar = [];

    internal TableColumnsDefinitionDescriptor() { }

    public void ConstantColumn(float width) => Sutunlar.Add((true, width));

    /// <summary>Sabit sütunlardan artan genişlikten pay alan sütun (pay 1).</summary>
    public void RelativeColumn() => Sutunlar.Add((false, 1));
}

public sealed class TableCellDescriptor
{
    internal readonly List<Hucre> Hucreler = [];

    internal TableCellDescriptor() { }

    public ITableCellContainer Cell()
    {
        var h = new Hucre();
        Hucreler.Add(h);
        return h;
    }
}

public sealed class TableDescriptor
{
    internal readonly List<(bool Sabit, float Deger)> Sutunlar = [];
    internal readonly List<Hucre> BaslikHucreleri = [];
    internal readonly List<Hucre> Hucreler = [];

    internal TableDescriptor() { }

    public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler)
    {
        var d = new TableColumnsDefinitionDescriptor();
        handler(d);
        Sutunlar.AddRange(d.Sutunlar);
    }

    /// <summary>Her sayfada tablonun başında yinelenen başlık hücreleri.</summary>
    public void Header(Action<TableCellDescriptor> handler)
    {
        var d = new TableCellDescriptor();
        handler(d);
        BaslikHucreleri.AddRange(d.Hucreler);
    }

    /// <summary>Gövde hücresi; hücreler soldan sağa, satır satır yerleşir.</summary>
    public ITableCellContainer Cell()
    {
        var h = new Hucre();
        Hucreler.Add(h);
        return h;
    }
}

public sealed class TextDescriptor
{
    internal readonly List<TextSpanDescriptor> Parcalar = [];

    internal TextDescriptor() { }

    public TextSpanDescriptor Span(string? text)
    {
        var p = new TextSpanDescriptor(text ?? string.Empty);
        Parcalar.Add(p);
        return p;
    }

    /// <summary>Çizildiği sayfanın numarası.</summary>
    public TextPageNumberDescriptor CurrentPageNumber()
    {
        var p = new TextPageNumberDescriptor();
        Parcalar.Add(p);
        return p;
    }
}

/// <summary>Yazının bir parçası ve biçimi.</summary>
public class TextSpanDescriptor
{
    internal readonly string Metin;
    internal readonly TextStyle Stil = new();

    internal TextSpanDescriptor(string metin) { Metin = metin; }

    public TextSpanDescriptor FontSize(float value) { Stil.FontSize(value); return this; }

    public TextSpanDescriptor Bold() { Stil.Bold(); return this; }

    public TextSpanDescriptor FontColor(string color) { Stil.FontColor(color); return this; }

    /// <summary>Parçanın arkasına renkli zemin (rozet).</summary>
    public TextSpanDescriptor BackgroundColor(string color) { Stil.Zemin = color; return this; }
}

/// <summary>Metni çizim anında sayfa numarası olan parça.</summary>
public sealed class TextPageNumberDescriptor : TextSpanDescriptor
{
    internal TextPageNumberDescriptor() : base(string.Empty) { }
}

/// <summary>Resim burada hep en-boy oranı korunarak alanına sığdırılır (genişliği doldurur, alan alçaksa küçülür).</summary>
public sealed class ImageDescriptor
{
    internal ImageDescriptor() { }

    /// <summary>
    /// FitArea changes nothing here; in QuestPDF an image is scaled to fill its width by default,
    /// and FitArea switches it to fit within both the width and the height.
    /// </summary>
    public ImageDescriptor FitArea() => this;
}

/// <summary>SVG metninden okunmuş vektör resim.</summary>
public sealed class SvgImage
{
    internal readonly SkiaSharp.SKPicture Resim;

    private SvgImage(SkiaSharp.SKPicture resim) { Resim = resim; }

    public static SvgImage FromText(string svg)
    {
        var okuyucu = new Svg.Skia.SKSvg();
        var resim = okuyucu.FromSvg(svg) ?? throw new ArgumentException("SVG okunamadı.", nameof(svg));
        return new SvgImage(resim);
    }
}

/// <summary>SVG de resim gibi en-boy oranı korunarak alanına sığdırılır.</summary>
public sealed class SvgImageDescriptor
{
    internal SvgImageDescriptor() { }

    public SvgImageDescriptor FitArea() => this;
}
