/*
 * Adds an attached boolean property for ListViewBase controls. While it is true, the list's
 * ContainerContentChanging event sets each row container's automation name from the bound item.
 * Items implementing IErisimAdi supply that name through ErisimAdi. Every other container,
 * including any moved to the recycle queue, gets an empty name, so a reused container never keeps
 * the previous item's label.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using ValbeLia.Core.Models;
using Windows.Foundation;

namespace ValbeLia.Desktop;

/// <summary>
/// ListView satir kapsayicilarina erisilebilirlik adi verir: ogesi IErisimAdi
/// ise kapsayicinin AutomationProperties.Name degeri ErisimAdi olur; geri
/// donusum kuyruguna giren kapsayicilarin adi temizlenir.
/// </summary>
public static class Erisim
{
    public static readonly DependencyProperty SatirAdlariProperty =
        DependencyProperty.RegisterAttached(
            "SatirAdlari",
            typeof(bool),
            typeof(Erisim),
            new PropertyMetadata(false, SatirAdlariDegisti));

    public static bool GetSatirAdlari(DependencyObject nesne) =>
        (bool)nesne.GetValue(SatirAdlariProperty);

    public static void SetSatirAdlari(DependencyObject nesne, bool deger) =>
        nesne.SetValue(SatirAdlariProperty, deger);

    private static void SatirAdlariDegisti(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        // Setting the property on anything other than a ListViewBase has no effect.
        if (d is not ListViewBase liste)
        {
            return;
        }

        // Detaching first means setting true repeatedly never subscribes twice, and setting false
        // leaves the handler removed.
        liste.ContainerContentChanging -= KapDegisti;
        if (e.NewValue is bool acik && acik)
        {
            liste.ContainerContentChanging += KapDegisti;
        }
    }

    private static void KapDegisti(
        ListViewBase gonderen,
        ContainerContentChangingEventArgs args)
    {
        var kap = args.ItemContainer;
        if (kap is null)
        {
            return;
        }

        // A recycled container, or an item without IErisimAdi, yields null here and therefore an
        // empty name.
        var adli = !args.InRecycleQueue ? (args.Item as IErisimAdi) : null;
        AutomationProperties.SetName(
            kap,
            adli is null ? string.Empty : adli.ErisimAdi);
    }
}
