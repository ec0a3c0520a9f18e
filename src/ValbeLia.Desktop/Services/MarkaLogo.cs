/*
 * Shows the light or dark brand logo in an Image from the app's Assets folder, preferring SVG and
 * falling back to PNG. Sec picks the base name by the element's current theme, Yol returns a path
 * only if the file exists, and a theme-change handler repeats the pick.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.IO;

namespace ValbeLia.Desktop.Services;

public static class MarkaLogo
{
    public static void Kurumsal(Image hedef) => Bagla(hedef, "LogoBrand", "LogoBrandDark");

    private static void Bagla(Image hedef, string acikTaban, string koyuTaban)
    {
        Sec(hedef, acikTaban, koyuTaban);
        hedef.ActualThemeChanged += (s, _) => Sec((Image)s, acikTaban, koyuTaban);
    }

    private static void Sec(Image hedef, string acikTaban, string koyuTaban)
    {
        var taban = hedef.ActualTheme == ElementTheme.Dark ? koyuTaban : acikTaban;
        var svgYolu = Yol($"{taban}.svg");
        if (svgYolu is not null)
        {
            var svg = new SvgImageSource(new Uri(svgYolu));
            // An SVG that exists but fails to load is replaced by the PNG of the same base name.
            svg.OpenFailed += (_, _) => PngUygula(hedef, taban);
            hedef.Source = svg;
            return;
        }
        PngUygula(hedef, taban);
    }

    private static void PngUygula(Image hedef, string taban)
    {
        var png = Yol($"{taban}.png");
        // With no PNG either, the Image keeps whatever Source it already had.
        if (png is null) return;
        hedef.Source = new BitmapImage(new Uri(png));
    }

    private static string? Yol(string dosyaAdi)
    {
        var tam = Path.Combine(AppContext.BaseDirectory, "Assets", dosyaAdi);
        // Null instead of a missing path lets callers fall through to the next format.
        return File.Exists(tam) ? tam : null;
    }
}
