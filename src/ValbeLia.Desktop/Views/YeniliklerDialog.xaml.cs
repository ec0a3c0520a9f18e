using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.UI.Xaml.Controls;

using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views
{
    /// <summary>
    /// Güncelleme sonrası gösterilen sürüm notları diyaloğu (ince code-behind). Notu olan sürüm
    /// gruplarını listeler. Uygulama sürümüne göre eski sayılan gruplar işaretlenir. İlk eski
    /// grubun üstüne bir ayıraç konur.
    /// </summary>
    public sealed partial class YeniliklerDialog : ContentDialog
    {
        public YeniliklerDialog(string uygulamaSurumu)
        {
            AltBaslik = "Güncel sürüm " + uygulamaSurumu;
            Gruplar = GruplariKur(uygulamaSurumu);
            InitializeComponent();
            Controls.DiyalogStili.Hazirla(this);
            Opened += (_, _) => TavaniAyarla();
        }

        /// <summary>Diyalog kromu ve dış pay için liste yüksekliğinden ayrılan pay.</summary>
        private const double Krom = 220;
        /// <summary>
        /// Pencereyi çok kısa bir göreve küçültenlerin listesi bile en az bunca yüksek dursun.
        /// </summary>
        private const double TabanTavan = 160;

        /// <summary>
        /// Diyalog açıldığında liste kaydırıcısının tavanını pencere yüksekliğine göre daraltır.
        /// Böylece kısa pencerelerde liste taşmaz, kaydırılarak görülür.
        /// </summary>
        private void TavaniAyarla()
        {
            var oge = XamlRoot;
            if (oge == null) return;

            var pencereyeSigan = oge.Size.Height - Krom;
            // At 220 px or less, the XAML cap is left unchanged.
            if (pencereyeSigan <= 0) return;

            // Min only ever lowers the existing cap, so reopening in a taller window won't raise
            // it. A 300 px window gives 80, so the floor holds it at 160. A 700 px window gives
            // 480.
            ListeKaydirici.MaxHeight = Math.Min(
                ListeKaydirici.MaxHeight, Math.Max(TabanTavan, pencereyeSigan));
        }

        /// <summary>Altbilgi satırında gösterilen güncel sürüm bilgisi.</summary>
        public string AltBaslik { get; }

        /// <summary>Bağlı sürüm grupları, yayın listesindeki sırasıyla.</summary>
        public IReadOnlyList<YenilikGrupSatir> Gruplar { get; }

        /// <summary>
        /// Notu olan sürüm gruplarından satırları kurar. Her grup uygulama sürümüne göre eski mi
        /// diye işaretlenir. Eski olmayan ilk grup güncel sayılır. İlk eski grup listenin başında
        /// değilse üstüne ayıraç konur.
        /// </summary>
        private static List<YenilikGrupSatir> GruplariKur(string uygulamaSurumu)
        {
            // Empty groups are dropped first, so eskiler indexes line up with gruplar.
            var gruplar = Yenilikler.Surumler.Where(g => g.Maddeler.Count > 0).ToList();
            var eskiler = gruplar.Select(g => Yenilikler.EskiMi(g.Etiket, uygulamaSurumu)).ToList();
            var ilkEski = eskiler.IndexOf(true);
            // The separator needs ilkEski > 0. IndexOf gives -1 when no group is old, and 0 when
            // the first group is already old, so neither case gets one. Only index 0 can be
            // current.
            return gruplar.Select((g, i) => new YenilikGrupSatir(
                g, eskiler[i], !eskiler[i] && i == 0, ilkEski > 0 && i == ilkEski)).ToList();
        }
    }
}
