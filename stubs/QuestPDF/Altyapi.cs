// QuestPDF yerine geçen kütüphane (stand-in): QuestPDF'in kendisi değildir; yalnız bu programın
// çağırdığı ad alanları, türler ve üyeler vardır, bu programın çağrılarına göre yazıldı.
// Bu dosya: ayarlar, altyapı türleri, sayfa ölçüleri ve renkler.

namespace QuestPDF
{
    using QuestPDF.Infrastructure;

    /// <summary>Genel ayarlar. Lisans türü çağıranlarca atanır; burada bir etkisi yoktur.</summary>
    public static class Settings
    {
        public static LicenseType? License { get; set; }
    }
}

namespace QuestPDF.Infrastructure
{
    using QuestPDF.Fluent;

    public enum LicenseType { Community, Professional }

    /// <summary>Ölçü birimi; program yalnız punto kullanır.</summary>
    public enum Unit { Point }

    public enum ImageFormat { Png }

    /// <summary><see cref="Document.GenerateImages"/> ayarları.</summary>
    public sealed class ImageGenerationSettings
    {
        public ImageFormat ImageFormat { get; set; } = ImageFormat.Png;

        /// <summary>İnç başına nokta; 72 = sayfanın punto ölçüsü kadar piksel.</summary>
        public int RasterDpi { get; set; } = 288;
    }

    /// <summary>İçine tek bir öğe konan kap; akıcı yöntemleri <see cref="ContainerExtensions"/>'tadır.</summary>
    public interface IContainer { }

    /// <summary>Tablo hücresi kabı (<see cref="ContainerExtensions.ColumnSpan"/> yalnız buna uygulanır).</summary>
    public interface ITableCellContainer : IContainer { }

    public interface IDocumentContainer
    {
        void Page(Action<PageDescriptor> handler);
    }

    /// <summary>Yazı biçimi. Atanmamış alanlar üstteki biçimden gelir.</summary>
    public sealed class TextStyle
    {
        internal float? Boyut;
        internal string? Aile;
        internal string? Renk;
        internal bool? Kalin;
        internal string? Zemin;
        /// <summary>Kaptan gelen yatay hiza (0 sol, 0.5 orta, 1 sağ); çok satırlı yazının satırlarını hizalar.</summary>
        internal float? Hiza;

        internal TextStyle() { }

        public TextStyle FontSize(float value) { Boyut = value; return this; }

        public TextStyle FontFamily(string value) { Aile = value; return this; }

        public TextStyle FontColor(string color) { Renk = color; return this; }

        public TextStyle Bold() { Kalin = true; return this; }

        /// <summary>Bu biçimin boş alanlarını <paramref name="ust"/>'ten doldurulmuş yeni biçim.</summary>
        internal TextStyle Birlestir(TextStyle ust) => new()
        {
            Boyut = Boyut ?? ust.Boyut,
            Aile = Aile ?? ust.Aile,
            Renk = Renk ?? ust.Renk,
            Kalin = Kalin ?? ust.Kalin,
            Zemin = Zemin ?? ust.Zemin,
            Hiza = Hiza ?? ust.Hiza,
        };
    }
}

namespace QuestPDF.Helpers
{
    /// <summary>Sayfa ölçüsü, punto.</summary>
    public sealed class PageSize
    {
        internal PageSize(float genislik, float yukseklik) { Genislik = genislik; Yukseklik = yukseklik; }

        internal float Genislik { get; }
        internal float Yukseklik { get; }
    }

    public static class PageSizes
    {
        /// <summary>210 × 297 mm.</summary>
        public static PageSize A4 { get; } = new(595.4f, 842f);
    }

    /// <summary>Renkler onaltılık metin olarak (#RRGGBB / #AARRGGBB).</summary>
    public static class Colors
    {
        public const string White = "#FFFFFF";
        public const string Transparent = "#00000000";
    }
}
