/*
 * Shows a strip saying the last refresh failed and the data may be stale, with an optional extra
 * message and an optional retry button. Each dependency property's change callback calls one
 * update method, and the constructor calls both once so the defaults are drawn even when nothing
 * is ever assigned.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Windows.Input;

namespace ValbeLia.Desktop.Controls;

/// <summary>
/// Bayat veri şeridi: son güncellemenin başarısız olduğunu ve verinin eski
/// olabileceğini bildirir; komut verilmişse tekrar düğmesini gösterir.
/// </summary>
public sealed partial class BayatVeriSeridi : UserControl
{
    public static readonly DependencyProperty MesajProperty =
        DependencyProperty.Register(nameof(Mesaj), typeof(string), typeof(BayatVeriSeridi),
            new PropertyMetadata(null, OnMesajChanged));

    public static readonly DependencyProperty TekrarCommandProperty =
        DependencyProperty.Register(nameof(TekrarCommand), typeof(ICommand), typeof(BayatVeriSeridi),
            new PropertyMetadata(null, OnTekrarCommandChanged));

    public BayatVeriSeridi()
    {
        // Must come before the update calls, which write to the XAML-named MesajText and
        // TekrarButton.
        InitializeComponent();
        GuncelleMetin();
        GuncelleButon();
    }

    /// <summary>Doluyken şerit metnine ek olarak gösterilir; boşken yalnızca
    /// temel uyarı metni görünür.</summary>
    public string? Mesaj
    {
        get => (string?)GetValue(MesajProperty);
        set => SetValue(MesajProperty, value);
    }

    public ICommand? TekrarCommand
    {
        get => (ICommand?)GetValue(TekrarCommandProperty);
        set => SetValue(TekrarCommandProperty, value);
    }

    private static void OnMesajChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((BayatVeriSeridi)d).GuncelleMetin();

    private static void OnTekrarCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((BayatVeriSeridi)d).GuncelleButon();

    /// <summary>
    /// A blank or null Mesaj gives the base text alone; Mesaj "timeout" gives the base text, then "
    /// · ", then "timeout".
    /// </summary>
    private void GuncelleMetin() => MesajText.Text =
        string.IsNullOrWhiteSpace(Mesaj) ? "Güncellenemedi, veri eski olabilir" : "Güncellenemedi, veri eski olabilir · " + Mesaj;

    /// <summary>
    /// Visibility depends only on whether a command is set; CanExecute is checked only at click
    /// time.
    /// </summary>
    private void GuncelleButon() =>
        TekrarButton.Visibility = TekrarCommand is null ? Visibility.Collapsed : Visibility.Visible;

    private void Tekrar_Click(object sender, RoutedEventArgs e)
    {
        // A null parameter is passed to both calls.
        if (TekrarCommand is { } komut && komut.CanExecute(null))
            komut.Execute(null);
    }
}
