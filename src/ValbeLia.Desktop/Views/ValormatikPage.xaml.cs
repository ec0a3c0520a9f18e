/*
 * Page that takes its view model from the app service container. It deletes a row by passing the
 * clicked element's data context to the view model's delete command. It goes back, or resets to
 * HomePage, and calls YetkiKapisi.Kapali on each arrival.
 */
using Microsoft.Extensions.DependencyInjection;

namespace ValbeLia.Desktop.Views
{
    public sealed partial class ValormatikPage : Microsoft.UI.Xaml.Controls.Page
    {
        public ValbeLia.Desktop.ViewModels.ValormatikViewModel ViewModel { get; }

        public ValormatikPage()
        {
            // Assigned before InitializeComponent so markup bound to ViewModel finds it already
            // set.
            ViewModel = App.Services.GetRequiredService<ValbeLia.Desktop.ViewModels.ValormatikViewModel>();
            InitializeComponent();
        }

        private void Sil_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // Clicks whose DataContext is not a ValorSatir do nothing.
            if (sender is Microsoft.UI.Xaml.FrameworkElement fe
                && fe.DataContext is ValbeLia.Desktop.ViewModels.ValorSatir satir)
            {
                ViewModel.SatirSilCommand.Execute(satir);
            }
        }

        private void Geri_Click(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            var nav = App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>();
            // If GoBack returns false, the page opens HomePage and clears the stack.
            if (!nav.GoBack())
                nav.NavigateAndClearStack<HomePage>(null);
        }

        protected override void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            ValbeLia.Desktop.Services.YetkiKapisi.Kapali(ValbeLia.Core.Auth.IslemId.Valormatik, "Valörmatik");
        }
    }
}
