/*
 * Turns typed list price, discount and profit percentages plus a chosen tax rate into formatted
 * result texts for a calculator screen. Each text property's change hook first cleans and caps its
 * input. If cleaning altered the text, the hook writes it back, which re-enters the hook, and the
 * calculation runs only on the pass where the text is left unchanged. Hesapla parses the inputs,
 * delegates the arithmetic to IskontoHesap.Hesapla and formats the outcome. The margin-mode choice
 * is read from the settings store at construction and written back on every change.
 */
using System.Globalization;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Iskonto / vergi / kâr + KDV hesaplayıcısı.
/// </summary>
public sealed partial class IskontoViewModel : ObservableObject
{
    public IskontoViewModel(ISettingsStore depo)
    {
        _depo = depo;
        // Assigning true here fires OnKarMarjModuChanged, which writes the setting back and
        // calculates. False matches the field default, so nothing fires and the default result
        // texts stay.
        KarMarjModu = _depo.Get(MarjModuAnahtari) == "1";
    }

    private const string MarjModuAnahtari = "iskonto_kar_marj_modu";

    /// <summary>İskonto Yüzde sınırı (ör. %800 yazılırsa %100’e çekilir).</summary>
    private const double IskontoUstSinir = 100;

    /// <summary>Kâr (Yüzde) sınırı; 1000 üstü 1000'e çekilir.</summary>
    private const double KarUstSinir = 1000;

    private readonly ISettingsStore _depo;

    [ObservableProperty] private string _listeFiyati = string.Empty;
    [ObservableProperty] private string _iskontoOrani = string.Empty;
    [ObservableProperty] private string _karOrani = string.Empty;
    [ObservableProperty] private double _vergiOrani = 20;

    [ObservableProperty] private bool _karMarjModu;

    [ObservableProperty] private string _vergiDahilTutar = "₺0,00";
    [ObservableProperty] private string _iskontoluAltMetin = "0,00 + KDV";
    [ObservableProperty] private string _karliVergiDahilTutar = "₺0,00";
    [ObservableProperty] private string _karliAltMetin = "0,00 + KDV";
    [ObservableProperty] private string _karTutariMetni = string.Empty;
    [ObservableProperty] private string _rozet = string.Empty;
    [ObservableProperty] private bool _karGosterilsin;

    /// <summary>Kâr metodu butonunun etiketi.</summary>
    public string ModDugmesiMetni => KarMarjModu ? "Kâr: Marj" : "Kâr: Klasik";

    /// <summary>Metod değiştirir; seçim ayarlara yazılır, sonuç yeni kurala göre hesaplanır.</summary>
    [RelayCommand]
    private void ModDegistir() => KarMarjModu = !KarMarjModu;

    /// <summary>KDV oran çipleri.</summary>
    [RelayCommand]
    private void VergiSec(string oran)
    {
        // The chips pass invariant-culture text, so "10" becomes 10. Text that fails to parse
        // leaves the current rate untouched.
        if (double.TryParse(oran, NumberStyles.Number, CultureInfo.InvariantCulture, out var v))
            VergiOrani = v;
    }

    /// <summary>Elle yazılan girdiyi normaller ve oranı üst sınıra çeker.</summary>
    private static string Duzelt(string? girdi, double? ustSinir)
    {
        var duz = TutarGiris.Normalle(girdi);
        // Only a value above the cap is replaced, for example "800" against 100 becomes "100". A
        // null cap, as used for list price, only normalizes.
        if (ustSinir is { } sinir
            && double.TryParse(duz, NumberStyles.Number, Bicim.Tr, out var deger)
            && deger > sinir)
        {
            return sinir.ToString("0.##", Bicim.Tr);
        }
        return duz;
    }

    /// <summary>
    /// Empty or unparsable text counts as 0, so a blank field still yields a result.
    /// </summary>
    private static double Sayi(string? s)
        => double.TryParse(s, NumberStyles.Number, Bicim.Tr, out var d) ? d : 0;

    private void Hesapla()
    {
        var liste = Sayi(ListeFiyati);
        var iskonto = Sayi(IskontoOrani);
        var kar = Sayi(KarOrani);

        var sonuc = IskontoHesap.Hesapla(liste, iskonto, VergiOrani, kar, KarMarjModu);

        VergiDahilTutar = Para(sonuc.VergiDahilTutar);
        IskontoluAltMetin = Tutar(sonuc.IskontoluTutar) + " + KDV";

        // Kâr boşsa sonuç satırı gösterilmez.
        KarGosterilsin = kar > 0;
        // When profit is 0 or below, the profit texts keep their previous values and are only
        // hidden through KarGosterilsin.
        if (KarGosterilsin)
        {
            KarliVergiDahilTutar = Para(sonuc.KarliVergiDahilTutar);
            KarliAltMetin = Tutar(sonuc.KarliTutar) + " + KDV";
            KarTutariMetni = Para(sonuc.KarTutariVergiDahil) + " (" + Tutar(sonuc.KarTutari) + " + KDV)";
        }

        Rozet = RozetKur(iskonto, kar);
    }

    /// <summary>Rozet; iskonto ve vergi her zaman, kâr yalnızca girildiyse yazılır.</summary>
    private string RozetKur(double iskonto, double kar)
    {
        var sb = new StringBuilder();
        // The badge clamps discount to 0–100 independently of the input cap. Profit is printed as
        // entered, since Duzelt has already capped it at 1000.
        sb.Append("İsk %").Append(Oran(Math.Clamp(iskonto, 0, IskontoUstSinir)));
        sb.Append("  •  Vergi %").Append(Oran(VergiOrani));
        if (kar > 0)
            sb.Append("  •  Kâr %").Append(Oran(kar));
        return sb.ToString();
    }

    /// <summary>
    /// Para and Tutar always print two decimals with group separators. Oran drops trailing zero
    /// decimals, so 20 prints as "20".
    /// </summary>
    private static string Para(double d) => "₺" + d.ToString("#,##0.00", Bicim.Tr);
    private static string Tutar(double d) => d.ToString("#,##0.00", Bicim.Tr);
    private static string Oran(double d) => d.ToString("#,##0.##", Bicim.Tr);

    partial void OnListeFiyatiChanged(string value)
    {
        var duz = Duzelt(value, null);
        // The write-back re-enters this hook with the cleaned text.
        if (duz != value) ListeFiyati = duz; else Hesapla();
    }

    partial void OnIskontoOraniChanged(string value)
    {
        var duz = Duzelt(value, IskontoUstSinir);
        if (duz != value) IskontoOrani = duz; else Hesapla();
    }

    partial void OnKarOraniChanged(string value)
    {
        var duz = Duzelt(value, KarUstSinir);
        if (duz != value) KarOrani = duz; else Hesapla();
    }

    partial void OnVergiOraniChanged(double value) => Hesapla();

    partial void OnKarMarjModuChanged(bool value)
    {
        // Stored as "1"/"0" to match the constructor's check. ModDugmesiMetni is computed, so its
        // change must be raised by hand.
        _depo.Set(MarjModuAnahtari, value ? "1" : "0");
        OnPropertyChanged(nameof(ModDugmesiMetni));
        Hesapla();
    }
}
