using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// Sunucu yetkiyi reddettiğinde gösterilen ekran; kullanıcıya hata kodu yığını yerine
/// açık bir "hesabınıza kapalı" ekranı gösterilir. Düğme geri ya da ana sayfaya götürür.
/// </summary>
public sealed partial class YetkiYokPage : Page
{
    public YetkiYokPage() => InitializeComponent();

    /// <summary>
    /// Any parameter that is not a YetkiYokArg, including null, counts as a missing name.
    /// </summary>
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // Bölüm adı parametrede gelirse kişiselleştir; yoksa genel ifade.
        var ad = (e.Parameter as YetkiYokArg)?.ModulAdi;
        // A whitespace-only name also gets the generic sentence, so empty quotes never appear.
        AciklamaMetni.Text = string.IsNullOrWhiteSpace(ad)
            ? "Bu bölüm hesabınıza kapalı."
            : $"\"{ad}\" bölümü hesabınıza kapalı.";
    }

    private void AnaSayfa_Click(object sender, RoutedEventArgs e)
    {
        // GetRequiredService throws when no INavigationService is registered, so the click fails
        // loudly instead of continuing with a null navigator.
        var nav = App.Services.GetRequiredService<INavigationService>();

        // Önce geri git: bölüme oradan gelindiyse önceki ekran çok daha doğal bir
        // varış noktasıdır. Geri gidilemiyorsa ana sayfaya temiz şekilde dön.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>();
    }
}
