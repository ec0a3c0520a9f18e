/*
 * Keeps an editable list of date-and-amount rows and recomputes the total, average term in days
 * and average due date whenever a row changes. Each ValorSatir normalizes its own amount text and
 * raises Degisti; the view model subscribes to every row it adds, and on each change it runs
 * Hesapla, which ends with Kaydet writing all rows to the settings store. On construction the rows
 * are read back from the store, with _yukleniyor holding off calculation and saving until loading
 * ends. The list holds at least one row after loading; removal stops at one and clearing adds a
 * fresh row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Valörmatik satırı: TARİH + TUTAR metin kutuları.</summary>
public sealed partial class ValorSatir : ObservableObject
{
    /// <summary>Satır düzenlenince (tarih ya da tutar) hesap yenilensin.</summary>
    public event EventHandler? Degisti;

    // Tutarın virgülden önceki rakamları sayıya çevrilir; okunamazsa 0.
    public double TutarSayisal =>
        double.TryParse(new string(Tutar.Split(',')[0].Where(char.IsDigit).ToArray()),
            System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture,
            out var a)
            ? a
            : 0;

    /// <summary>
    /// A new row starts at the current moment, but the view model's row factory overrides this.
    /// </summary>
    [ObservableProperty]
    private DateTimeOffset _tarih = DateTimeOffset.Now;

    [ObservableProperty]
    private string _tutar = string.Empty;

    [ObservableProperty]
    private bool _silinebilir = true;

    partial void OnTarihChanged(DateTimeOffset value) => Degisti?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Trace for "0123456,78": the split keeps "0123456", the digit filter keeps "0123456",
    /// TrimStart gives "123456", and formatting gives "123.456".
    /// </summary>
    partial void OnTutarChanged(string value)
    {
        // Yazarken binlik ayıracıyla gruplar: "123456" ⇒ "123.456".
        // Virgülden sonrası ve baştaki sıfırlar atılır.
        var digits = new string(value.Split(',')[0].Where(char.IsDigit).ToArray()).TrimStart('0');
        // Digit runs too long for a long fail TryParse and are shown ungrouped.
        var gosterim = digits.Length == 0
            ? string.Empty
            : long.TryParse(digits, out var n) ? n.ToString("#,##0", Bicim.Tr) : digits;
        // Assigning "123.456" reruns this method, where the same steps give "123.456" again; that
        // equals the value, so the loop stops and Degisti fires once per edit.
        if (gosterim != value)
        {
            // Yeni değer atanınca bu metot yeniden çalışır; haber oradan verilir.
            Tutar = gosterim;
            return;
        }
        Degisti?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>
/// Valörmatik hesaplayıcı — ayrı bir girdi tablosu, sunucu çağrısı yok.
/// Satırların kendi TARİH + TUTAR metin kutuları var; değiştikçe
/// Core.Util.Valormatik.Hesapla ile ToplamTutar/OrtalamaVadeGun yeniden
/// hesaplanır. Satırlar ayar deposunda (ISettingsStore) saklanır.
/// </summary>
public sealed partial class ValormatikViewModel : ObservableObject
{
    /// <summary>
    /// Settings key that Kaydet writes and Yukle reads.
    /// </summary>
    private const string DepoAnahtari = "valormatik_kalemler";
    private const int VarsayilanGunSonra = 60;

    private readonly ISettingsStore _depo;
    /// <summary>
    /// While true, Hesapla and Kaydet return at once; Yukle clears it and then runs Hesapla itself.
    /// </summary>
    private bool _yukleniyor;

    // Satırlar BulkObservableCollection: "Temizle" tüm satırları tek
    // ReplaceAll ile (tek Reset) kaldırır.
    public BulkObservableCollection<ValorSatir> Satirlar { get; } = [];

    /// <summary>
    /// These starting texts match what Hesapla shows when there is no result.
    /// </summary>
    [ObservableProperty]
    private string _toplamTutar = "₺0";

    [ObservableProperty]
    private string _ortalamaVadeGun = "0 gün";

    [ObservableProperty]
    private string _ortalamaVadeTarihi = "—";

    public ValormatikViewModel(ISettingsStore depo)
    {
        _depo = depo;
        Yukle();
    }

    private void Yukle()
    {
        _yukleniyor = true;
        try
        {
            // Stored lines that Coz cannot parse are skipped.
            foreach (var k in Coz(_depo.Get(DepoAnahtari)))
            {
                Ekle(k);
            }
            // An empty or unreadable store still leaves one blank row 60 days ahead.
            if (Satirlar.Count == 0)
            {
                Ekle(YeniSatir(DateTimeOffset.Now.AddDays(VarsayilanGunSonra), ""));
            }
        }
        finally
        {
            // Cleared in finally, so a failure while reading does not leave Hesapla and Kaydet
            // switched off.
            _yukleniyor = false;
        }
        SilinebilirlikTazele();
        Hesapla();
    }

    /// <summary>Tek satır kalınca silme kapatılır — yalnız her satırın
    /// kendi çöp düğmesi güncellenir.</summary>
    private void SilinebilirlikTazele()
    {
        // With a single row its delete button is turned off, matching SatirSil's guard.
        var coklu = Satirlar.Count > 1;
        foreach (var s in Satirlar)
        {
            s.Silinebilir = coklu;
        }
        OnPropertyChanged(nameof(SatirEklenebilir));
        SatirEkleCommand.NotifyCanExecuteChanged();
    }

    /// <summary>
    /// Setting Tutar here runs the row's formatting, and no handler is attached yet, so no event
    /// fires.
    /// </summary>
    private static ValorSatir YeniSatir(DateTimeOffset tarih, string tutar = "") =>
        new() { Tarih = tarih, Tutar = tutar };

    private void Ekle(ValorSatir satir)
    {
        // Every added row is subscribed; SatirSil and Temizle unsubscribe rows they drop.
        satir.Degisti += SatirDegisti;
        Satirlar.Add(satir);
    }

    private void SatirDegisti(object? sender, EventArgs e)
    {
        // Son satırın tutarı değişince ekleme düğmesi yeniden değerlendirilsin.
        OnPropertyChanged(nameof(SatirEklenebilir));
        SatirEkleCommand.NotifyCanExecuteChanged();
        Hesapla();
    }

    /// <summary>
    /// With no rows the comparison is null &gt; 0, which is false.
    /// </summary>
    public bool SatirEklenebilir =>
        Satirlar.LastOrDefault()?.Tutar.Trim().Length > 0;

    [RelayCommand(CanExecute = nameof(SatirEklenebilir))]
    private void SatirEkle()
    {
        // Yeni satırın tarihi sondakinden bir ay sonrası; ilk satır bugünden 60 gün sonra.
        var son = Satirlar.LastOrDefault();
        // The new row copies the last row's amount; AddMonths clamps to the month's last day, so
        // 31 January becomes 28 or 29 February.
        var tarih = son is null ? new DateTimeOffset(TrZaman.Simdi).AddDays(VarsayilanGunSonra) : son.Tarih.AddMonths(1);
        Ekle(YeniSatir(tarih, son?.Tutar ?? string.Empty));
        SilinebilirlikTazele();
        Hesapla();
    }

    [RelayCommand]
    private void SatirSil(ValorSatir? satir)
    {
        // A null argument or the last remaining row is ignored.
        if (satir is null || Satirlar.Count <= 1)
        {
            return;
        }
        satir.Degisti -= SatirDegisti;
        Satirlar.Remove(satir);
        SilinebilirlikTazele();
        Hesapla();
    }

    [RelayCommand]
    private void Temizle()
    {
        foreach (var s in Satirlar)
        {
            s.Degisti -= SatirDegisti;
        }
        Satirlar.ReplaceAll([]);
        // Clearing leaves one blank row, as loading does.
        Ekle(YeniSatir(DateTimeOffset.Now.AddDays(VarsayilanGunSonra), ""));
        SilinebilirlikTazele();
        Hesapla();
    }

    private void Hesapla()
    {
        if (_yukleniyor)
        {
            return;
        }
        // Dates are reduced to their local calendar day and amounts to their integer part; today
        // is passed as the reference day.
        var sonuc = Valormatik.Hesapla(
            Satirlar
                .Select(s => new ValorGirdi(DateOnly.FromDateTime(s.Tarih.LocalDateTime.Date), s.TutarSayisal))
                .ToList(),
            DateOnly.FromDateTime(DateTime.Today));
        if (sonuc is null)
        {
            ToplamTutar = "₺0";
            OrtalamaVadeGun = "0 gün";
            OrtalamaVadeTarihi = "—";
        }
        else
        {
            ToplamTutar = "₺" + sonuc.ToplamTutar.ToString("#,##0.##", Bicim.Tr);
            OrtalamaVadeGun = $"{sonuc.OrtalamaVadeGun} gün";
            OrtalamaVadeTarihi = sonuc.OrtalamaVadeTarihi.ToString("dd.MM.yyyy", Bicim.Tr);
        }
        // Saving follows every calculation, so each edit is written to the store.
        Kaydet();
    }

    private void Kaydet()
    {
        if (_yukleniyor)
        {
            return;
        }
        // One line per row as "yyyy-MM-dd|123456": the dots are dropped, and an empty amount
        // leaves nothing after the bar.
        var serialized = string.Join('\n',
            Satirlar.Select(s => $"{s.Tarih.LocalDateTime:yyyy-MM-dd}|{new string(s.Tutar.Where(char.IsDigit).ToArray())}"));
        _depo.Set(DepoAnahtari, serialized);
    }

    private static IEnumerable<ValorSatir> Coz(string? serialized)
    {
        if (string.IsNullOrWhiteSpace(serialized))
        {
            yield break;
        }
        foreach (var s in serialized.Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            var parca = s.Split('|');
            // Lines without exactly one bar or with a malformed date are dropped.
            if (parca.Length == 2 &&
                DateTime.TryParseExact(parca[0], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var tarih))
            {
                // Setting Tutar here regroups the stored digits; the parsed date has no kind, so
                // DateTimeOffset gives it the local offset.
                yield return new ValorSatir { Tarih = new DateTimeOffset(tarih), Tutar = parca[1].Length == 0 ? string.Empty : parca[1] };
            }
        }
    }
}
