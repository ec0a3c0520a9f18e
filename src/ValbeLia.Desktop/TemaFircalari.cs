using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Desktop.Services;
using Windows.UI.ViewManagement;

namespace ValbeLia.Desktop;

/// <summary>
/// Seçili temanın fırçaları. Kök içeriğin RequestedTheme'i değişse de
/// <c>Application.Resources[anahtar]</c> uygulamanın açılıştaki temasını izler; kodda kurulan
/// fırçalar bu yüzden buradan, etkin temanın sözlüğünden çözülür.
/// </summary>
public static class TemaFircalari
{
    /// <summary>
    /// Keyed ordinally. Uygula clears it so brushes from the previous theme are never served.
    /// </summary>
    private static readonly Dictionary<string, Brush> _onbellek = new(StringComparer.Ordinal);

    // Etkin temanın ThemeDictionaries anahtarları, bakılacak sırayla.
    private static string[]? _sozlukler;

    /// <summary>Son uygulanan tema.</summary>
    public static UygulamaTemasi SeciliTema { get; private set; }

    /// <summary>Kök temayı miras almayan içerik diyaloglarına uygulanacak tema.</summary>
    public static ElementTheme SeciliElemanTemasi => SeciliTema.ElemanTemasi();

    /// <summary>
    /// Temayı kaydeder ve etkin temayı yeniden hesaplar; "Sistem" işletim sisteminin
    /// açık/koyu görünümünü izler. Sistem görünümü değiştiğinde yeniden çağrılır.
    /// </summary>
    public static void Uygula(UygulamaTemasi tema)
    {
        SeciliTema = tema;
        _sozlukler = Sozlukler(tema);
        // Clearing after the new dictionary list is set ensures the next Coz resolves against the
        // new theme.
        _onbellek.Clear();
    }

    /// <summary>
    /// Anahtarın etkin temadaki fırçası: önce uygulamanın ve birleştirilmiş sözlüklerin
    /// (WinUI'nin kendi kaynakları dahil) tema sözlükleri, sonra düz kaynaklar.
    /// </summary>
    public static Brush Coz(string anahtar)
    {
        if (_onbellek.TryGetValue(anahtar, out var hazir))
            return hazir;

        var kaynaklar = Application.Current.Resources;
        // _sozlukler is built on first use if Uygula has not run yet. Theme dictionaries win over
        // a flat resource with the same key.
        var firca = TemadaBul(kaynaklar, anahtar, _sozlukler ??= Sozlukler(SeciliTema)) as Brush
                    ?? (kaynaklar.TryGetValue(anahtar, out var duz) ? duz as Brush : null);
        // An unknown key yields a new transparent brush each time. It is not cached, so a later
        // lookup can still find the key.
        if (firca is null)
            return new SolidColorBrush(Colors.Transparent);

        _onbellek[anahtar] = firca;
        return firca;
    }

    private static object? TemadaBul(ResourceDictionary sozluk, string anahtar, string[] temalar)
    {
        // The first theme key that holds the resource wins, so the array order matters.
        foreach (var tema in temalar)
        {
            if (sozluk.ThemeDictionaries.TryGetValue(tema, out var t)
                && t is ResourceDictionary temaSozlugu
                && temaSozlugu.TryGetValue(anahtar, out var deger))
                return deger;
        }

        // Merged dictionaries are searched depth-first, only after this dictionary's own theme
        // dictionaries.
        foreach (var alt in sozluk.MergedDictionaries)
        {
            if (TemadaBul(alt, anahtar, temalar) is { } deger)
                return deger;
        }

        return null;
    }

    private static string[] Sozlukler(UygulamaTemasi tema)
    {
        // High contrast overrides the chosen theme entirely.
        if (new AccessibilitySettings().HighContrast)
            return ["HighContrast"];

        // With the system choice, dark is detected by a pure black background colour; any other
        // colour counts as light.
        var koyu = tema.ElemanTemasi() switch
        {
            ElementTheme.Dark => true,
            ElementTheme.Light => false,
            // Sistem: koyu görünümde zemin rengi siyahtır.
            _ => new UISettings().GetColorValue(UIColorType.Background) == Colors.Black,
        };
        // "Default" is checked after "Dark" because theme dictionaries may hold dark values under
        // "Default". Light has no fallback.
        return koyu ? ["Dark", "Default"] : ["Light"];
    }
}
