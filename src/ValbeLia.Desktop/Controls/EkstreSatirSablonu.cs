using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Controls
{
    /// <summary>
    /// Hareket listesinde satirin cesidine gore sablon secer: taslak fatura satirlari
    /// <see cref="Taslak"/>, digerleri <see cref="Hareket"/> sablonuyla gosterilir.
    /// </summary>
    public sealed class EkstreSatirSablonu : DataTemplateSelector
    {
        /// <summary>
        /// Both must be assigned before any selection runs; an unset one is returned as null.
        /// </summary>
        public DataTemplate Hareket { get; set; } = null!;
        public DataTemplate Taslak { get; set; } = null!;

        protected override DataTemplate SelectTemplateCore(object item)
            => item is TaslakFaturaSatir ? Taslak : Hareket;

        /// <summary>
        /// Delegates so selection with or without a container always picks the same template.
        /// </summary>
        protected override DataTemplate SelectTemplateCore(object item, DependencyObject container)
            => SelectTemplateCore(item);
    }
}
