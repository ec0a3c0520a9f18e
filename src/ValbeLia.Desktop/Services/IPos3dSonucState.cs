/*
 * Declares state holding a pending error text and a success flag, read through Al. It also
 * declares a theme service with SetTheme and a ThemeChanged event.
 */
namespace ValbeLia.Desktop.Services;

public interface IPos3dSonucState
{
    string? BekleyenHata { get; set; }
    bool BasariliOdeme { get; set; }
    string? Al();
}
public interface IThemeService
{
    UygulamaTemasi CurrentTheme { get; }
    event EventHandler<UygulamaTemasi>? ThemeChanged;
    void SetTheme(UygulamaTemasi theme);
}
