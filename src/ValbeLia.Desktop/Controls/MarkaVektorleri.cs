using System;

namespace ValbeLia.Desktop.Controls
{
    // YER TUTUCU: MarkaDuvari'nin on sekiz marka logosunun gercek vektor yollari (SVG "d" nitelikleri)
    // depoda yok ve elde edilemiyor. Her marka burada bos bir cizim alaniyla (yolsuz) tanimlidir;
    // duvar satirlari kurulur ama logolar bos gorunur. Gercek yollar gelince yalnizca bu dosya degisir.

    /// <summary>
    /// MarkaDuvari'nda kayan marka logolarinin vektor verisi.
    /// </summary>
    public static class MarkaVektorleri
    {
        /// <summary>
        /// Every field is built through Bos, so all eighteen share one 400-by-100 box and an empty
        /// path list, and none of them draws anything. nameof keeps each stored name equal to its
        /// field name if a field is renamed.
        /// </summary>
        public static readonly MarkaVektoru Sanovit = Bos(nameof(Sanovit));
        public static readonly MarkaVektoru Barrano = Bos(nameof(Barrano));
        public static readonly MarkaVektoru Artema = Bos(nameof(Artema));
        public static readonly MarkaVektoru Bien = Bos(nameof(Bien));
        public static readonly MarkaVektoru Visam = Bos(nameof(Visam));
        public static readonly MarkaVektoru Turkuaz = Bos(nameof(Turkuaz));
        public static readonly MarkaVektoru Cermix = Bos(nameof(Cermix));
        public static readonly MarkaVektoru Lucco = Bos(nameof(Lucco));
        public static readonly MarkaVektoru IdealStandart = Bos(nameof(IdealStandart));
        public static readonly MarkaVektoru Izyapi = Bos(nameof(Izyapi));
        public static readonly MarkaVektoru Camero = Bos(nameof(Camero));
        public static readonly MarkaVektoru Maxiflow = Bos(nameof(Maxiflow));
        public static readonly MarkaVektoru Cerastyle = Bos(nameof(Cerastyle));
        public static readonly MarkaVektoru AdeptoBagno = Bos(nameof(AdeptoBagno));
        public static readonly MarkaVektoru Vitra = Bos(nameof(Vitra));
        public static readonly MarkaVektoru Bymet = Bos(nameof(Bymet));
        public static readonly MarkaVektoru Aragonit = Bos(nameof(Aragonit));
        public static readonly MarkaVektoru Gural = Bos(nameof(Gural));

        // Ortak olcu (4:1) ile yolsuz logo.
        private static MarkaVektoru Bos(string ad) => new(ad, 400, 100, 0, 0, Array.Empty<string>());
    }
}
