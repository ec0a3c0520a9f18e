using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Sol listede gösterilen özetin satır sarmalayıcısı.</summary>
public sealed partial class GeriBildirimSatir : ObservableObject, IErisimAdi
{
    public GeriBildirimSatir(GeriBildirimOzet o)
    {
        Kaynak = o;
    }

    /// <summary>Servisteki özetin özgün hali — detayı getirirken kimliği oradan alırız.</summary>
    public GeriBildirimOzet Kaynak { get; }

    public long Id => Kaynak.Id;

    /// <summary>
    /// A blank title falls back to the category label. PanelBaslik applies the same rule to the
    /// detail.
    /// </summary>
    public string Baslik => string.IsNullOrWhiteSpace(Kaynak.Baslik)
        ? Kaynak.Kategori.Etiket()
        : Kaynak.Baslik;

    public string Onizleme => Kaynak.SonMesajOnizleme;

    public string Emoji => Kaynak.Kategori.Emoji();

    public string Zaman => Bicim.KisaZaman(Kaynak.SonMesajTarihi);

    public string DurumEtiketi => Kaynak.Durum.Etiket();

    public bool DurumAcik => Kaynak.Durum == GeriBildirimDurum.Acik;

    public bool DurumCevaplandi => Kaynak.Durum == GeriBildirimDurum.Cevaplandi;

    public bool DurumCozuldu => Kaynak.Durum == GeriBildirimDurum.Cozuldu;

    public bool OkunmamisVar => Kaynak.OkunmamisSayisi > 0;

    public string OkunmamisMetni => Kaynak.OkunmamisSayisi.ToString(Bicim.Tr);

    [ObservableProperty] private bool secili;

    public string ErisimAdi => ErisimMetni.Birlestir(
        Baslik,
        DurumEtiketi,
        OkunmamisVar ? $"{OkunmamisMetni} okunmamış" : null,
        Zaman);
}

/// <summary>Detayın sohbet akışındaki her mesaj için bir balon — sunum ViewModel'de hesaplanır, view logic'i tutulmaz.</summary>
public sealed class GeriBildirimBalon
{
    public GeriBildirimBalon(GeriBildirimMesaj m)
    {
        // A message is the client's own exactly when it did not come from support.
        BenimMi = !m.DestekMi;
        Icerik = m.Icerik;
        Zaman = Bicim.KisaZaman(m.Tarih);
    }

    /// <summary>Portaldaki istemcinin kendi mesajı mı (sağa yaslanır) — destekten (sola yaslanır) gelen bunun tersi.</summary>
    public bool BenimMi { get; }

    public bool DestekMi => !BenimMi;

    public string Icerik { get; }

    public string Zaman { get; }

    public Microsoft.UI.Xaml.HorizontalAlignment Hizalama
        => BenimMi
            ? Microsoft.UI.Xaml.HorizontalAlignment.Right
            : Microsoft.UI.Xaml.HorizontalAlignment.Left;
}

/// <summary>
/// Geri bildirim modülünün ekranda gösterdiği TÜM durumlarının tek sahibi — yükleniyor, hazır değil,
/// hata, boş ve dolu dahil; sayfanın arka planında yorumlanmayacak ayrı bir durum yoktur.
/// </summary>
public sealed partial class GeriBildirimViewModel : ObservableObject
{
    private readonly IGeriBildirimService _servis;

    public GeriBildirimViewModel(IGeriBildirimService servis)
    {
        _servis = servis;
        // Created once and refilled through ReplaceAll. The properties are get-only, so bindings
        // keep the same instance.
        Talepler = new BulkObservableCollection<GeriBildirimSatir>();
        Balonlar = new BulkObservableCollection<GeriBildirimBalon>();
        // Starts non-null because GonderAsync calls Trim and the exception handler reads Length.
        giris = string.Empty;
    }

    public BulkObservableCollection<GeriBildirimSatir> Talepler { get; }

    public BulkObservableCollection<GeriBildirimBalon> Balonlar { get; }

    [ObservableProperty]
    private bool isLoading;

    [ObservableProperty]
    private string? errorMessage;

    /// <summary>Son yanıt gerçek bir HTTP hatasıysa onun kodu; ağ/ayrıştırma hatasıysa <c>null</c>.</summary>
    [ObservableProperty]
    private int? hataKodu;

    [ObservableProperty]
    private bool veriYuklendi;

    /// <summary>Servis 403/404 döndüğünde ve listede veri yoksa modül henüz hazır değildir.</summary>
    public bool ModulHazirDegil => HataKodu is 403 or 404 && Talepler.Count == 0;

    /// <summary>Gerçek bir hata, ama UĞRAŞMAYA DEĞMEZ ("hazır değil") değilse gösterilir.</summary>
    public bool HataGorunur => ErrorMessage is not null && Talepler.Count == 0 && !ModulHazirDegil;

    /// <summary>Listede eski (bayat) veri duruyor VE son yenileme başarısız oldu — bu durumda sessizce eskiyi
    /// göstermek yanıltıcı olurdu; ayrı bir "bayat veri" durumu olarak işaretlenir.</summary>
    public bool BayatVeriVar => ErrorMessage is not null && Talepler.Count > 0 && !ModulHazirDegil;

    /// <summary>Yükleme bitti, veri alındı, hata ve bayat durum da yok — "henüz geri bildirimin yok" mesajının TEK gösterimi.</summary>
    public bool BosDurum => !IsLoading && VeriYuklendi && Talepler.Count == 0 && ErrorMessage is null && !ModulHazirDegil;

    public bool AksiyonlarGorunur => !ModulHazirDegil;

    // ==== Detay / sohbet durumu ====

    /// <summary>Sağ panelde açık olan talebin detayı.</summary>
    [ObservableProperty]
    private GeriBildirimDetay? detay;

    [ObservableProperty]
    private bool detayYukleniyor;

    /// <summary>Panel içi (detay alma / mesaj gönderme / çözüldü) hata — liste ekranındaki <see cref="ErrorMessage"/> ile karışmasın diye ayrı.</summary>
    [ObservableProperty] private string? panelHatasi;

    [ObservableProperty]
    private string giris;

    [ObservableProperty]
    private bool gonderiliyor;

    /// <summary>
    /// True while loading even though Detay is still null, so the panel opens immediately with its
    /// spinner.
    /// </summary>
    public bool DetayAcik => Detay is not null || DetayYukleniyor;

    public string PanelBaslik => Detay is null
        ? string.Empty
        : string.IsNullOrWhiteSpace(Detay.Baslik) ? Detay.Kategori.Etiket() : Detay.Baslik;

    public string PanelAltBaslik => Detay?.Kategori.Etiket() ?? string.Empty;

    public string PanelDurumEtiketi => Detay?.Durum.Etiket() ?? string.Empty;

    public bool PanelDurumAcik => Detay?.Durum == GeriBildirimDurum.Acik;

    public bool PanelDurumCevaplandi => Detay?.Durum == GeriBildirimDurum.Cevaplandi;

    public bool PanelDurumCozuldu => Detay?.Durum == GeriBildirimDurum.Cozuldu;

    /// <summary>Çözülmüş talebe mesaj <b>eklenemez</b> (API tarafındaki 409'la aynı kural) — UI da bunu gizler.</summary>
    public bool Kapali => Detay?.Durum == GeriBildirimDurum.Cozuldu;

    /// <summary>Yalnızca çözümlenmemiş bir konuda ve detay paneli açıkken gösterilir; kapalı talepte <see cref="GonderilemeyenGorunur"/> devreye girer.</summary>
    public bool GirisAlaniGorunur => DetayAcik && !Kapali;

    /// <summary>
    /// Shows, for example, after a 409: the draft is put back while the conversation is now
    /// resolved.
    /// </summary>
    public bool GonderilemeyenGorunur => Kapali && !string.IsNullOrWhiteSpace(Giris);

    public bool GonderButonuAktif => !string.IsNullOrWhiteSpace(Giris) && !Gonderiliyor;

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default)
    {
        // A second call returns at once without waiting for the running load. YeniTalepAcildiAsync
        // then searches whatever list is present, so a new id may not be found yet.
        if (IsLoading)
        {
            return;
        }

        IsLoading = true;
        ErrorMessage = null;
        HataKodu = null;
        // The state flags are computed from Talepler.Count, ErrorMessage and HataKodu. Changing
        // those fields does not raise them, so they are announced explicitly before and after the
        // load.
        DurumlariBildir();
        try
        {
            var taleplerServisten = await _servis.GetTaleplerimAsync(ct);
            // A cancelled reload must not overwrite the list. Cancellation that is not a page
            // close falls to the general catch and is shown as an error.
            ct.ThrowIfCancellationRequested();
            // Capture the open conversation's id before the rows are rebuilt. ReplaceAll creates
            // fresh rows, so the selection highlight must be reapplied here or it is lost on every
            // reload.
            var seciliId = Detay?.Id;
            Talepler.ReplaceAll(taleplerServisten
                .Select(o => new GeriBildirimSatir(o) { Secili = o.Id == seciliId })
                .ToList());
            VeriYuklendi = true;
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfa kapanıyor; hata gösterme.
        }
        catch (Exception ex)
        {
            // Stays null when the exception carries no HTTP status. ModulHazirDegil then stays
            // false and HataGorunur decides.
            HataKodu = ApiHata.Kod(ex) is { } kod ? (int)kod : null;
            ErrorMessage = ApiHata.Mesaj(ex);
        }
        finally
        {
            IsLoading = false;
            DurumlariBildir();
        }
    }

    [RelayCommand]
    private async Task TalepSecAsync(GeriBildirimSatir? satir, CancellationToken ct = default)
    {
        if (satir is null)
        {
            return;
        }

        foreach (var s in Talepler)
        {
            s.Secili = s.Id == satir.Id;
        }

        // Başka konuya geçilirse yarım kalan bir yanıt karıştırılmasın — detay hafızası her durumda sıfırlanır.
        if (Detay?.Id != satir.Id)
        {
            // The same conversation keeps its unsent draft, for example when a row is re-selected
            // after an error.
            Giris = string.Empty;
        }

        // Cleared so the previous conversation is not shown while loading. DetayAcik stays true
        // through DetayYukleniyor.
        Detay = null;
        PanelHatasi = null;
        DetayYukleniyor = true;
        // Panel flags derive from Detay, Giris and Gonderiliyor and have no generated
        // notifications of their own.
        PaneliBildir();
        try
        {
            Detay = await _servis.GetDetayAsync(satir.Id, ct);
            ct.ThrowIfCancellationRequested();
            BalonlariKur();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfa kapanıyor; bir şey gösterme.
        }
        catch (Exception ex)
        {
            PanelHatasi = ApiHata.Mesaj(ex);
        }
        finally
        {
            DetayYukleniyor = false;
            PaneliBildir();
        }
    }

    [RelayCommand]
    private async Task GonderAsync(CancellationToken ct = default)
    {
        var metin = Giris.Trim();
        // The detail is captured here, so the send, the refresh and the 409 handling all use the
        // same id even if Detay changes meanwhile. Kapali mirrors the API's 409 rule.
        if (metin.Length == 0 || Gonderiliyor || Kapali || Detay is not { } d)
        {
            return;
        }

        // İyimser: göndermeye girer girmez alanı temizle — yarışan bir "Gönder" ikinci gönderimi üretmesin.
        Gonderiliyor = true;
        Giris = string.Empty;
        PanelHatasi = null;
        PaneliBildir();
        try
        {
            await _servis.MesajEkleAsync(d.Id, metin, ct);
            ct.ThrowIfCancellationRequested();
            // Detayı YENİDEN çek — gönderilen mesaj sunucudaki haliyle görünsün.
            Gonderiliyor = false;
            await TazeleAsync(d.Id, korunanHata: null, ct);
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            Gonderiliyor = false; // sayfa kapanıyor; detayı tazeleme, kırılmadan çık
        }
        catch (Exception ex)
        {
            Gonderiliyor = false;
            // Restore the draft only if the field is still empty. Text typed during the failed
            // send wins over the old message.
            if (Giris.Length == 0) // hata sonrası kullanıcı baska metin yazmadıysa — geri koy
            {
                Giris = metin;
            }

            // 409 means the conversation was resolved elsewhere. Refetching makes Kapali true, and
            // the kept message survives even if that refetch fails. The return skips the generic
            // message, while finally still notifies the panel.
            if (ApiHata.Kod(ex) == HttpStatusCode.Conflict)
            {
                await TazeleAsync(d.Id, korunanHata: "Bu geri bildirim çözüldü; yeni mesaj eklenemiyor. Yeni bir konu açabilirsiniz.", ct);
                return;
            }

            PanelHatasi = ApiHata.Mesaj(ex);
        }
        finally
        {
            PaneliBildir();
        }
    }

    /// <summary>Yeni talep gönderildikten sonra listeyi tazele ve yeni konuyu seç.</summary>
    public async Task YeniTalepAcildiAsync(long id, CancellationToken ct = default)
    {
        await LoadAsync(ct);
        // Missing when the load failed or was skipped. In that case nothing is selected and the
        // panel is left as it was.
        var satir = Talepler.FirstOrDefault(s => s.Id == id);
        if (satir is not null)
        {
            await TalepSecAsync(satir, ct);
        }
    }

    private async Task TazeleAsync(long id, string? korunanHata, CancellationToken ct)
    {
        // Set before the fetch: null clears an old panel error, and a non-null message stays after
        // a successful refresh.
        PanelHatasi = korunanHata;
        try
        {
            Detay = await _servis.GetDetayAsync(id, ct);
            ct.ThrowIfCancellationRequested();
            BalonlariKur();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Sayfa kapanıyor; bir şey gösterme.
        }
        catch (Exception ex)
        {
            // Korunacak asıl hata (ör. "yeni mesaj eklenemiyor") varsa onu EZME.
            PanelHatasi = korunanHata ?? ApiHata.Mesaj(ex);
        }
        finally
        {
            PaneliBildir();
        }
    }

    private void BalonlariKur()
    {
        // No detail or no messages yields an empty list, not an exception.
        Balonlar.ReplaceAll((Detay?.Mesajlar ?? []).Select(m => new GeriBildirimBalon(m)).ToList());
    }

    private void DurumlariBildir()
    {
        OnPropertyChanged(nameof(ModulHazirDegil));
        OnPropertyChanged(nameof(HataGorunur));
        OnPropertyChanged(nameof(BayatVeriVar));
        OnPropertyChanged(nameof(BosDurum));
        OnPropertyChanged(nameof(AksiyonlarGorunur));
    }

    private void PaneliBildir()
    {
        OnPropertyChanged(nameof(DetayAcik));
        OnPropertyChanged(nameof(PanelBaslik));
        OnPropertyChanged(nameof(PanelAltBaslik));
        OnPropertyChanged(nameof(PanelDurumEtiketi));
        OnPropertyChanged(nameof(PanelDurumAcik));
        OnPropertyChanged(nameof(PanelDurumCevaplandi));
        OnPropertyChanged(nameof(PanelDurumCozuldu));
        OnPropertyChanged(nameof(Kapali));
        OnPropertyChanged(nameof(GirisAlaniGorunur));
        OnPropertyChanged(nameof(GonderilemeyenGorunur));
        OnPropertyChanged(nameof(GonderButonuAktif));
    }

    partial void OnGirisChanged(string value)
    {
        OnPropertyChanged(nameof(GonderButonuAktif));
        OnPropertyChanged(nameof(GonderilemeyenGorunur));
    }

    partial void OnGonderiliyorChanged(bool value)
    {
        OnPropertyChanged(nameof(GonderButonuAktif));
    }
}
