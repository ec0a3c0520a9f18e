/*
 * Builds this page's summary and form controls in code and keeps them in step with the view model
 * by hand. BaglamalariKur sets the one-time list source and command, subscribes to the view
 * model's PropertyChanged, and ties the form panel's minimum width to the scroll viewer's visible
 * width. It then calls BaglamalariGuncelle with null to fill every control. After that, each
 * change event copies only the named property into its control. Within this file, values move only
 * from the view model into the controls.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace ValbeLia.Desktop.Views;

/// <summary>Manuel rafta hızlı kart ile ödeme formu.</summary>
public sealed partial class KartOdemePage : Page
{
    // Özet alanı
    private readonly TextBlock _ozetAylikMetni = new();
    private readonly TextBlock _ozetTutarMetni = new();
    private readonly TextBlock _ozetTaksitMetni = new();
    private readonly TextBlock _ozetHesapMetni = new();
    private readonly Image _semaLogoResmi = new();
    private readonly Image _bankaLogoResmi = new();
    private readonly TextBlock _ozetBankaMetni = new();

    // Form alanı
    private readonly StackPanel _formPaneli = new();
    private readonly TextBlock _taksitNotuMetni = new();
    private readonly InfoBar _bilgiCubugu = new();
    private readonly TextBlock _taksitKapaliNotuMetni = new();
    private readonly ItemsControl _taksitListesi = new();
    private readonly TextBlock _adimTaksitNoMetni = new();
    private readonly TextBlock _binBilgiMetni = new();
    private readonly TextBlock _sktIpucuMetni = new();
    private readonly PasswordBox _cvvKutusu = new();
    private readonly TextBox _sktKutusu = new();
    private readonly TextBox _kartNoKutusu = new();
    private readonly TextBlock _adimKartNoMetni = new();
    private readonly TextBox _kartSahibiKutusu = new();
    private readonly Button _tumBakiyeButonu = new();
    private readonly TextBox _tutarKutusu = new();
    private readonly TextBlock _adimTutarNoMetni = new();

    /// <summary>
    /// Needs ViewModel and FormKaydirici to exist already. A second call would add another
    /// PropertyChanged handler, and every update would then run twice.
    /// </summary>
    private void BaglamalariKur()
    {
        // Tek seferlik bağlamalar
        _taksitListesi.ItemsSource = ViewModel.TaksitSecenekleri;
        _tumBakiyeButonu.Command = ViewModel.TumBakiyeyiYazCommand;

        // Passes along the changed property's name. A null or empty name, which signals that all
        // properties changed, refreshes every control.
        ViewModel.PropertyChanged += (_, a) => BaglamalariGuncelle(a.PropertyName);

        // Form paneli en az kaydırıcının görünür genişliği kadar olur.
        FormKaydirici.RegisterPropertyChangedCallback(ScrollViewer.ViewportWidthProperty,
            (_, _) => _formPaneli.MinWidth = FormKaydirici.ViewportWidth);
        // The callback fires only on later width changes, so the current width is copied here
        // once.
        _formPaneli.MinWidth = FormKaydirici.ViewportWidth;

        // A null name makes Degisti true for every property, so all controls get their starting
        // values.
        BaglamalariGuncelle(null);
    }

    private void BaglamalariGuncelle(string? ozellik)
    {
        // True when the name is null or empty, or matches exactly. For example, "Tutar" updates
        // only _tutarKutusu, while null updates all of them.
        bool Degisti(string ad) => string.IsNullOrEmpty(ozellik) || ozellik == ad;

        if (Degisti(nameof(ViewModel.OzetAylikText)))
            _ozetAylikMetni.Text = ViewModel.OzetAylikText ?? string.Empty;
        if (Degisti(nameof(ViewModel.OzetTutarText)))
            _ozetTutarMetni.Text = ViewModel.OzetTutarText ?? string.Empty;
        if (Degisti(nameof(ViewModel.OzetTaksitText)))
            _ozetTaksitMetni.Text = ViewModel.OzetTaksitText ?? string.Empty;
        if (Degisti(nameof(ViewModel.OzetHesapText)))
            _ozetHesapMetni.Text = ViewModel.OzetHesapText ?? string.Empty;
        if (Degisti(nameof(ViewModel.KartNo)))
            _kartNoKutusu.Text = ViewModel.KartNo ?? string.Empty;
        // The image source is used as given, so a null logo leaves the image blank.
        if (Degisti(nameof(ViewModel.SemaLogo)))
            _semaLogoResmi.Source = ViewModel.SemaLogo;
        if (Degisti(nameof(ViewModel.Skt)))
            _sktKutusu.Text = ViewModel.Skt ?? string.Empty;
        if (Degisti(nameof(ViewModel.KartSahibi)))
            _kartSahibiKutusu.Text = ViewModel.KartSahibi ?? string.Empty;
        if (Degisti(nameof(ViewModel.BankaLogo)))
            _bankaLogoResmi.Source = ViewModel.BankaLogo;
        if (Degisti(nameof(ViewModel.OzetBankaText)))
            _ozetBankaMetni.Text = ViewModel.OzetBankaText ?? string.Empty;
        if (Degisti(nameof(ViewModel.TaksitNotu)))
        {
            // Both text blocks show the same TaksitNotu value, so they always read alike.
            _taksitNotuMetni.Text = ViewModel.TaksitNotu ?? string.Empty;
            _taksitKapaliNotuMetni.Text = ViewModel.TaksitNotu ?? string.Empty;
        }
        if (Degisti(nameof(ViewModel.BilgiMesaji)))
            _bilgiCubugu.Message = ViewModel.BilgiMesaji ?? string.Empty;
        if (Degisti(nameof(ViewModel.AdimTaksitNo)))
            _adimTaksitNoMetni.Text = ViewModel.AdimTaksitNo ?? string.Empty;
        if (Degisti(nameof(ViewModel.BinBilgi)))
            _binBilgiMetni.Text = ViewModel.BinBilgi ?? string.Empty;
        if (Degisti(nameof(ViewModel.SktIpucu)))
            _sktIpucuMetni.Text = ViewModel.SktIpucu ?? string.Empty;
        // Copies Cvv straight into the password box's contents.
        if (Degisti(nameof(ViewModel.Cvv)))
            _cvvKutusu.Password = ViewModel.Cvv ?? string.Empty;
        if (Degisti(nameof(ViewModel.AdimKartNo)))
            _adimKartNoMetni.Text = ViewModel.AdimKartNo ?? string.Empty;
        if (Degisti(nameof(ViewModel.Tutar)))
            _tutarKutusu.Text = ViewModel.Tutar ?? string.Empty;
        if (Degisti(nameof(ViewModel.AdimTutarNo)))
            _adimTutarNoMetni.Text = ViewModel.AdimTutarNo ?? string.Empty;
    }
}
