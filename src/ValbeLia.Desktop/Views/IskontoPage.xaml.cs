/*
 * Backs a WinUI page whose view model comes from the app's service container. Buttons set its tax
 * rate to 10 or 20, and the back button falls back to the home page. Each arrival on the page
 * calls YetkiKapisi.Kapali with the Iskonto operation id.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class IskontoPage : Page
{
    public IskontoViewModel ViewModel { get; }

    public IskontoPage()
    {
        // Set before InitializeComponent so the XAML is built against an existing view model.
        ViewModel = App.Services.GetRequiredService<IskontoViewModel>();
        InitializeComponent();
    }

    private void Vergi10_Click(object sender, RoutedEventArgs e) => ViewModel.VergiOrani = 10;

    private void Vergi20_Click(object sender, RoutedEventArgs e) => ViewModel.VergiOrani = 20;

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        // When GoBack reports false, navigate home with a cleared stack so the user is never
        // stranded here.
        if (!nav.GoBack())
        {
            nav.NavigateAndClearStack<HomePage>();
        }
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        YetkiKapisi.Kapali(IslemId.Iskonto, "İskonto Hesaplama");
    }
}
