/*
 * Display models for a version-history list: each version group wraps its items in YenilikSatir
 * rows and hands down its own old-version flag. That flag dims the items and picks secondary theme
 * brushes for titles, labels and badges. Brushes are looked up by resource key through
 * TemaFircalari.Coz each time a property is read.
 */
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Bir maddenin satırı: glyph + başlık + açıklama.</summary>
public sealed class YenilikSatir
{
    private readonly YenilikMaddesi _madde;
    private readonly bool _eski;

    public YenilikSatir(YenilikMaddesi madde, bool eski)
    {
        _madde = madde;
        _eski = eski;
    }

    public string Glyph => _madde.Glyph;
    public string Baslik => _madde.Baslik;
    public string Aciklama => _madde.Aciklama;

    // Eski sürümün maddeleri soluk gösterilir.
    public double Opaklik => _eski ? 0.45 : 1.0;

    public Brush BaslikRengi => TemaFircalari.Coz(
        _eski ? "TextFillColorSecondaryBrush" : "TextFillColorPrimaryBrush");
}

/// <summary>Bir sürüm grubu: başlık (rozetle) + maddeleri.</summary>
public sealed class YenilikGrupSatir
{
    private readonly bool _eski;

    public YenilikGrupSatir(SurumGrubu grup, bool eski, bool yeni, bool ayiracVar)
    {
        _eski = eski;
        Etiket = grup.Etiket;
        AyiracVar = ayiracVar;
        // Item rows are built once here and share the group's flag.
        Maddeler = grup.Maddeler.Select(m => new YenilikSatir(m, eski)).ToList();
        // The new flag is checked first, so a group marked both new and old shows "Yeni"; neither
        // gives no badge text.
        RozetMetni = yeni ? "Yeni" : eski ? "eski sürüm" : string.Empty;
    }

    public string Etiket { get; }
    public bool AyiracVar { get; }
    public IReadOnlyList<YenilikSatir> Maddeler { get; }
    public string RozetMetni { get; }

    // Etiket rengi başlık satırıyla aynı dil: yeni = birincil ton, eski = ikincil.
    public Brush EtiketRengi => TemaFircalari.Coz(
        _eski ? "TextFillColorSecondaryBrush" : "TextFillColorPrimaryBrush");

    /// <summary>
    /// Old groups get a neutral badge; others use the green pair.
    /// </summary>
    public Brush RozetZemin => TemaFircalari.Coz(
        _eski ? "ControlAltFillColorSecondaryBrush" : "LorrelinGreenSoft");

    public Brush RozetYazi => TemaFircalari.Coz(
        _eski ? "TextFillColorSecondaryBrush" : "LorrelinGreen");
}
