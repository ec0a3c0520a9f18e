/*
 * Holds the state of the billing details page. LoadAsync fetches the company record once through
 * IFirmaService into Bilgi. Every displayed field is a computed property that reads Bilgi, or
 * reads the account list of the shared CariHesaplarViewModel when Bilgi is missing. Because these
 * properties are not tied to Bilgi's generated setter, DurumlariTazele raises their change
 * notifications again after loading, after entering or leaving edit mode and after saving. Edit
 * mode copies the stored address, district and phone into the input fields, the change hooks
 * normalise what is typed, and KaydetAsync sends the trimmed inputs and replaces Bilgi with the
 * service's answer.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// "Fatura Bilgilerim" sayfasının durumu. Cari kodlar <see cref="CariHesaplarViewModel"/>
/// üzerinden okunur; adres, ilçe ve telefon düzenleme modunda güncellenebilir.
/// </summary>
public sealed partial class FaturaBilgilerimViewModel(
    IFirmaService firma,
    CariHesaplarViewModel cariVm)
    : ObservableObject
{
    private readonly IFirmaService _firma = firma;
    private readonly CariHesaplarViewModel _cariVm = cariVm;

    [ObservableProperty] private FirmaBilgisi? _bilgi;
    [ObservableProperty] private bool _isLoading;
    /// <summary>
    /// Cleared at the start of each load and set from ApiHata.Kod when loading fails; it stays null
    /// when no code can be taken from the exception.
    /// </summary>
    [ObservableProperty] private int? _hataKodu;

    /// <summary>
    /// Kaydetme sürerken gösterilen yükleniyor göstergesi.
    /// </summary>
    [ObservableProperty] private bool _kaydediliyor;

    [ObservableProperty] private string? _kaydetHatasi;

    [ObservableProperty] private bool _duzenleModu;

    /// <summary>
    /// Düzenleme panelinin form alanları (adres, ilçe, telefon).
    /// </summary>
    [ObservableProperty] private string _adresGirdi = string.Empty;
    [ObservableProperty] private string _ilceGirdi = string.Empty;
    [ObservableProperty] private string _telefonGirdi = string.Empty;

    /// <summary>
    /// Üst panelde gösterilen ünvan. Bilgi yoksa ilk carinin ünvanı kullanılır.
    /// </summary>
    public string Unvan => Bilgi?.Unvan
        ?? (_cariVm.SadeceCariler.Count > 0 ? _cariVm.SadeceCariler[0].Unvan : string.Empty);

    public bool UnvanVar => Unvan.Length > 0;

    /// <summary>
    /// Switches to the plural heading only when more than one account code is listed.
    /// </summary>
    public string CariKodBasligi =>
        _cariVm.SadeceCariler.Count > 1 ? "Cari Kodlarım" : "Cari Kodum";

    /// <summary>
    /// One code per line, in the order of SadeceCariler.
    /// </summary>
    public string CariKodlari =>
        string.Join(Environment.NewLine, _cariVm.SadeceCariler.Select(c => c.Kod));

    public bool CariKodVar => _cariVm.SadeceCariler.Count > 0;

    public string Adres => Bilgi?.Adres ?? string.Empty;

    /// <summary>Salt okunur adres satırı düzenleme modunda gizlenir.</summary>
    public bool AdresVar => !DuzenleModu && Bilgi?.Adres is not null;

    public string IlceIl => Bilgi?.IlceIl ?? string.Empty;
    /// <summary>
    /// Like the address line, the district/province and phone lines are hidden in edit mode because
    /// the input fields take their place, while the tax and e-mail lines below do not depend on
    /// DuzenleModu.
    /// </summary>
    public bool IlceIlVar => !DuzenleModu && Bilgi?.IlceIl is not null;

    public string Telefon => TelefonGorunum.Bicimle(Bilgi?.Telefon);
    public bool TelefonVar => !DuzenleModu && Bilgi?.Telefon is not null;

    public string VergiDairesi => Bilgi?.VergiDairesi ?? string.Empty;
    public bool VergiDairesiVar => Bilgi?.VergiDairesi is not null;

    public string VergiNo => Bilgi?.VergiNo ?? string.Empty;
    public bool VergiNoVar => Bilgi?.VergiNo is not null;

    public string EPosta => Bilgi?.EPosta ?? string.Empty;
    public bool EPostaVar => Bilgi?.EPosta is not null;

    /// <summary>
    /// True only after loading has finished without a record, so the empty state does not show
    /// while the request is still running.
    /// </summary>
    public bool BilgiYok => !IsLoading && Bilgi is null;

    /// <summary>
    /// Needs a record that allows editing, and stays hidden while edit mode is already open.
    /// </summary>
    public bool GuncelleDugmesiVar => Bilgi is { Duzenlenebilir: true } && !DuzenleModu;

    public string IlIpucu => Bilgi?.Il is { } il
        ? $"İl: {il} — il, vergi dairesi ve vergi numarası uygulamadan değiştirilemez."
        : string.Empty;
    public bool IlIpucuVar => Bilgi?.Il is not null;

    /// <summary>"Bilgilerimi Paylaş" ile paylaşılan metin.</summary>
    public string PaylasilacakMetin =>
        Bilgi?.PaylasilacakMetin
        ?? (Unvan + string.Concat(_cariVm.SadeceCariler.Select(c =>
            Environment.NewLine + "Cari Kod: " + c.Kod)));

    /// <summary>
    /// Mirrors the checks at the top of KaydetAsync, and the phone is optional, so it takes no
    /// part. It is announced again by the input and Kaydediliyor change hooks and by
    /// DurumlariTazele.
    /// </summary>
    public bool KaydedilebilirMi => !Kaydediliyor
        && !string.IsNullOrWhiteSpace(AdresGirdi)
        && !string.IsNullOrWhiteSpace(IlceGirdi);

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        // Skips a second request while one is running, and skips loading once a record is held, so
        // showing the page again does not reload it.
        if (IsLoading) return;
        if (Bilgi is not null) return;

        IsLoading = true;
        HataKodu = null;
        try
        {
            Bilgi = await _firma.GetFirmaBilgilerimAsync(ct);
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
        }
        catch (Exception ex)
        {
            // A cancellation that ApiHata.SayfaKapandiMi rejects is not caught above, falls
            // through to this handler and is recorded as an error.
            HataKodu = ApiHata.Kod(ex) is { } kod ? (int)kod : null;
        }
        finally
        {
            IsLoading = false;
            // Runs in every outcome so the empty-state and field flags match the result, including
            // after a failure.
            DurumlariTazele();
        }
    }

    /// <summary>
    /// Düzenleme modunu açar; giriş alanları kayıtlı değerlerle doldurulur.
    /// </summary>
    public void DuzenlemeyiAc()
    {
        // Assigning the inputs runs their change hooks, so the copied address and district are
        // upper-cased and the phone is reduced to digits at once. The district input takes
        // Bilgi.Ilce, not the combined IlceIl shown on the read-only line.
        AdresGirdi = Bilgi?.Adres ?? string.Empty;
        IlceGirdi = Bilgi?.Ilce ?? string.Empty;
        TelefonGirdi = Bilgi?.Telefon ?? string.Empty;
        KaydetHatasi = null;
        DuzenleModu = true;
        DurumlariTazele();
    }

    public void DuzenlemedenVazgec()
    {
        // Discards typed text by restoring the stored values, and closes edit mode without calling
        // the service.
        AdresGirdi = Bilgi?.Adres ?? string.Empty;
        IlceGirdi = Bilgi?.Ilce ?? string.Empty;
        TelefonGirdi = Bilgi?.Telefon ?? string.Empty;
        KaydetHatasi = null;
        DuzenleModu = false;
        DurumlariTazele();
    }

    [RelayCommand]
    private async Task KaydetAsync(CancellationToken ct = default)
    {
        if (Kaydediliyor) return;

        // A whitespace-only address or district is rejected with a message and edit mode stays
        // open, while an empty phone is allowed.
        if (string.IsNullOrWhiteSpace(AdresGirdi) || string.IsNullOrWhiteSpace(IlceGirdi))
        {
            KaydetHatasi = "Adres ve ilçe boş bırakılamaz.";
            return;
        }

        Kaydediliyor = true;
        KaydetHatasi = null;
        try
        {
            var guncel = await _firma.GuncelleFirmaBilgilerimAsync(
                AdresGirdi.Trim(), IlceGirdi.Trim(), TelefonGirdi.Trim(), ct);
            // A null answer keeps the previous record so the page is not blanked. Edit mode closes
            // only on success, so after a failure the form stays open with the message in
            // KaydetHatasi.
            Bilgi = guncel ?? Bilgi;
            DuzenleModu = false;
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
        }
        catch (Exception ex)
        {
            KaydetHatasi = ApiHata.Mesaj(ex);
        }
        finally
        {
            Kaydediliyor = false;
            DurumlariTazele();
        }
    }

    /// <summary>
    /// Raises change notifications for every computed property, since Bilgi, DuzenleModu, IsLoading
    /// and the account list do not announce them. A new computed property has to be added here to
    /// refresh.
    /// </summary>
    private void DurumlariTazele()
    {
        OnPropertyChanged(nameof(Unvan));
        OnPropertyChanged(nameof(UnvanVar));
        OnPropertyChanged(nameof(CariKodBasligi));
        OnPropertyChanged(nameof(CariKodlari));
        OnPropertyChanged(nameof(CariKodVar));
        OnPropertyChanged(nameof(Adres));
        OnPropertyChanged(nameof(AdresVar));
        OnPropertyChanged(nameof(IlceIl));
        OnPropertyChanged(nameof(IlceIlVar));
        OnPropertyChanged(nameof(Telefon));
        OnPropertyChanged(nameof(TelefonVar));
        OnPropertyChanged(nameof(VergiDairesi));
        OnPropertyChanged(nameof(VergiDairesiVar));
        OnPropertyChanged(nameof(VergiNo));
        OnPropertyChanged(nameof(VergiNoVar));
        OnPropertyChanged(nameof(EPosta));
        OnPropertyChanged(nameof(EPostaVar));
        OnPropertyChanged(nameof(BilgiYok));
        OnPropertyChanged(nameof(GuncelleDugmesiVar));
        OnPropertyChanged(nameof(IlIpucu));
        OnPropertyChanged(nameof(IlIpucuVar));
        OnPropertyChanged(nameof(PaylasilacakMetin));
        OnPropertyChanged(nameof(KaydedilebilirMi));
    }

    partial void OnKaydediliyorChanged(bool value) => OnPropertyChanged(nameof(KaydedilebilirMi));

    partial void OnAdresGirdiChanged(string value)
    {
        // Upper-cases with the culture in Bicimler.Tr, so "istanbul" becomes "İSTANBUL" with the
        // dotted capital I. Reassigning only when the text differs ends the recursion, because the
        // second call sees upper-case text and leaves it.
        var buyuk = value.ToUpper(Bicimler.Tr);
        if (buyuk != value) AdresGirdi = buyuk;
        OnPropertyChanged(nameof(KaydedilebilirMi));
    }

    partial void OnIlceGirdiChanged(string value)
    {
        var buyuk = value.ToUpper(Bicimler.Tr);
        if (buyuk != value) IlceGirdi = buyuk;
        OnPropertyChanged(nameof(KaydedilebilirMi));
    }

    partial void OnTelefonGirdiChanged(string value)
    {
        // Keeps only digits, at most ten, so "0532 123 45 67" becomes "0532123456". The phone
        // takes no part in KaydedilebilirMi, so no notification is raised here.
        var yalnizca = new string(value.Where(char.IsDigit).Take(10).ToArray());
        if (yalnizca != value) TelefonGirdi = yalnizca;
    }
}
