/*
 * Chooses the item template for the movements list: a TaslakFaturaSatir item gets TaslakSablonu,
 * and every other item, including null, gets GrupSablonu.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views
{
    /// <summary>
    /// Hareket listesinde taslak fatura satırları ile hareket gruplarına ayrı şablon seçiyor
    /// </summary>
    public sealed partial class CariHareketSatirSecici : DataTemplateSelector
    {
        public DataTemplate GrupSablonu { get; set; } = null!;

        public DataTemplate TaslakSablonu { get; set; } = null!;

        protected override DataTemplate SelectTemplateCore(object item)
            => item is TaslakFaturaSatir ? TaslakSablonu : GrupSablonu;

        /// <summary>
        /// The container is ignored, so both lookup paths return the same template for the same
        /// item.
        /// </summary>
        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
            => SelectTemplateCore(item);
    }
}
