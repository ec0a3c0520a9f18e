/*
 * Reads the stored theme once, at construction, and parses it into CurrentTheme. SetTheme stores
 * the new value and raises ThemeChanged only when the value actually changes.
 */
using System;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Uygulama temasi tercihi <see cref="ISettingsStore"/>da "AppTheme" anahtariyla tutulur.
/// </summary>
public sealed class ThemeService : IThemeService
{
    private const string ThemeKey = "AppTheme";
    private readonly ISettingsStore _settings;

    public UygulamaTemasi CurrentTheme { get; private set; }

    public event EventHandler<UygulamaTemasi> ThemeChanged;

    public ThemeService(ISettingsStore settings)
    {
        _settings = settings;
        CurrentTheme = Parse(_settings.Get(ThemeKey));
    }

    public void SetTheme(UygulamaTemasi theme)
    {
        if (CurrentTheme == theme) return;

        CurrentTheme = theme;
        _settings.Set(ThemeKey, theme.ToString());
        ThemeChanged?.Invoke(this, theme);
    }

    /// <summary>
    /// Accepts both the Turkish and the English names. Null or unknown text falls back to Sistem,
    /// and SetTheme's ToString output parses back to the same value.
    /// </summary>
    private static UygulamaTemasi Parse(string value) => value switch
    {
        "Acik" or "Light" => UygulamaTemasi.Acik,
        "Koyu" or "Dark" => UygulamaTemasi.Koyu,
        "Gri" => UygulamaTemasi.Gri,
        _ => UygulamaTemasi.Sistem
    };
}
