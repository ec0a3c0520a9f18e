using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Controls
{
    /// <summary>
    /// Her ipucunu ilk goruldugunde bir kez gosterir. Gorulen ipuclari <see cref="IpucuDeposu"/>
    /// ile kalici olarak isaretlenir; ipucu kisa bir gecikmeden sonra acilir.
    /// </summary>
    public static class IlkKullanimIpucu
    {
        private const int GecikmeMs = 600;

        /// <summary>
        /// <paramref name="kosul"/> dogruysa ve <paramref name="anahtar"/> daha once gorulmemisse
        /// anahtari gorulmus olarak isaretler, ~600 ms bekler ve ipucunu acar. Ipucu bu arada
        /// sayfadan ayrildiysa acilmaz. <paramref name="hedef"/> verilmis ve yerlesmis
        /// (genisligi ve yuksekligi sifirdan buyuk) ise ipucu ona baglanir.
        /// </summary>
        public static async Task GosterAsync(TeachingTip ipucu, string anahtar, bool kosul = true, FrameworkElement? hedef = null)
        {
            if (!kosul) return;
            var depo = App.Services.GetRequiredService<IpucuDeposu>();
            if (depo.GorulduMu(anahtar)) return;
            // Marked before the delay, so the tip counts as seen even if it never opens because
            // the page was left or opening threw. It is not retried.
            depo.GorulduIsaretle(anahtar);
            await Task.Delay(GecikmeMs);
            if (ipucu.XamlRoot == null) return;   // bu arada sayfadan ayrildi
            // A zero-size element has not been laid out yet. In that case the tip keeps whatever
            // Target it already had.
            if (hedef != null && hedef.ActualWidth > 0 && hedef.ActualHeight > 0)
                ipucu.Target = hedef;
            try { ipucu.IsOpen = true; }
            catch { /* gosterilemediyse sessizce gec — bilgilendirme, eksikligi kritik degil */ }
        }

        /// <summary>
        /// Gorsel agacta verilen ada sahip ve gorunur olan ilk ogeyi derinlemesine arar.
        /// Bulunamazsa null doner.
        /// </summary>
        public static FrameworkElement? AdaGoreBul(DependencyObject? kok, string ad)
        {
            if (kok == null) return null;
            // The name match is ordinal and case-sensitive. A hidden element with a matching name
            // is skipped, but its children are still searched.
            if (kok is FrameworkElement fe && string.Equals(fe.Name, ad, StringComparison.Ordinal)
                && fe.Visibility == Visibility.Visible)
                return fe;
            var adet = VisualTreeHelper.GetChildrenCount(kok);
            for (var i = 0; i < adet; i++)
            {
                // Each child's whole subtree is searched before the next sibling, so the first
                // match in that order wins.
                var bulunan = AdaGoreBul(VisualTreeHelper.GetChild(kok, i), ad);
                if (bulunan != null) return bulunan;
            }
            return null;
        }
    }
}
