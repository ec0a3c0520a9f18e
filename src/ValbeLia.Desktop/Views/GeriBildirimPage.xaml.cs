using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views;

public sealed partial class GeriBildirimPage : Page
{
    public GeriBildirimViewModel ViewModel { get; }

    public GeriBildirimPage()
    {
        // The view model is resolved before InitializeComponent so bindings to ViewModel find it
        // already set.
        ViewModel = App.Services.GetRequiredService<GeriBildirimViewModel>();
        InitializeComponent();

        // Sohbet bir yazışma akışı gibi davranır: balonlar değiştiğinde akış kendi sonuna,
        // en günceline iner.
        ViewModel.Balonlar.CollectionChanged += (_, _) => AkisiSonaKaydir();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Görüntüleme yetkisi yoksa sayfa hiçbir veri yüklemez.
        if (YetkiKapisi.Kapali(IslemId.GeriBildirim, "Geri Bildirim"))
        {
            return;
        }

        await ViewModel.LoadCommand.ExecuteAsync(null);
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // All three commands are cancelled on leave so that work started on this page does not
        // keep running after it.
        ViewModel.LoadCommand.Cancel();
        ViewModel.TalepSecCommand.Cancel();
        ViewModel.GonderCommand.Cancel();
        // Menüdeki geri bildirim rozetini tazele.
        App.Services.GetRequiredService<GeriBildirimRozetViewModel>().YenileAsync();
    }

    // Sol listedeki bir talep satırına tıklanınca o talebi seç (detay aç).
    private async void Talep_Click(object sender, ItemClickEventArgs e)
    {
        // Only GeriBildirimSatir items open a detail; any other clicked item is ignored.
        if (e.ClickedItem is GeriBildirimSatir s)
        {
            await ViewModel.TalepSecCommand.ExecuteAsync(s);
        }
    }

    // "Yeni Talep": diyalog talebi oluşturur; oluşturulduysa yeni talep açılır.
    private async void Yeni_Click(object sender, RoutedEventArgs e)
    {
        // Failures are swallowed here: an exception escaping an async void handler would be
        // rethrown on the UI thread.
        try
        {
            // The dialog needs this page's XamlRoot to appear in the same window.
            var dialog = new GeriBildirimYeniDialog { XamlRoot = XamlRoot };
            await dialog.ShowAsync();
            // OlusturulanId stays null when the dialog is closed without creating a request; then
            // nothing is opened.
            if (dialog.OlusturulanId is { } talepId)
            {
                await ViewModel.YeniTalepAcildiAsync(talepId);
            }
        }
        catch
        {
        }
    }

    private void AkisiSonaKaydir()
    {
        try
        {
            // Yeni balon henüz ölçülmemiş olabilir; önce yerleşimi güncelle, sonra en alta in.
            BalonListesi.UpdateLayout();
            // Null horizontal offset and zoom leave those unchanged. ScrollableHeight is the
            // bottom of the flow.
            AkisKaydirici.ChangeView(null, AkisKaydirici.ScrollableHeight, null, disableAnimation: false);
        }
        catch
        {
            // Kaydırma yarım kalsa bile akış yine de doğru sırada; kırılmanın anlamı yok.
        }
    }

    private void Geri_Click(object sender, RoutedEventArgs e)
    {
        var nav = App.Services.GetRequiredService<INavigationService>();
        if (!nav.GoBack())
        {
            // With no back entry, home opens on a cleared stack.
            nav.NavigateAndClearStack<HomePage>();
        }
    }
}
