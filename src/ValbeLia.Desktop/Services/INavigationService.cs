/*
 * Declares navigation over a Frame given to Initialize. Each Navigate variant returns a bool
 * result, and MevcutSayfa gives the current page type.
 */
using Microsoft.UI.Xaml.Controls;

namespace ValbeLia.Desktop.Services;

public interface INavigationService
{
    void Initialize(Frame frame);
    bool Navigate<TPage>(object? parameter = null, bool tekTepe = false) where TPage : Page;
    bool Navigate(Type pageType, object? parameter = null, bool tekTepe = false);
    bool NavigateAndClearStack<TPage>(object? parameter = null) where TPage : Page;
    /// <summary>Hedef sayfaya gider ve mevcut sayfayi geri yigindan cikarir.</summary>
    bool NavigateAndRemoveCurrent<TPage>(object? parameter = null) where TPage : Page;
    bool GoBack();
    bool CanGoBack { get; }
    Type? MevcutSayfa { get; }
}
