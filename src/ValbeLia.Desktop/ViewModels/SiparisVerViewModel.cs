/*
 * Drives the order page. The product catalog is opened from a local store and refetched when the
 * server's version differs, and the search text filters it into suggestions. Picked or imported
 * products become cart lines, with each price fetched per product code, and the cart is sent as a
 * single order. Most computed properties have no change tracking of their own. Bildir,
 * SepetDegisti, ToplamlariTazele and DurumlariTazele raise their notifications after each state
 * change. Each line's Degisti is subscribed when the line is added and unsubscribed when it is
 * removed or replaced. Hazirla restores a saved draft on entry, and Ayril writes one on exit.
 */
using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// "Sipariş Ver": ürün kataloğunda arama, sepet (miktar, birim, açıklama) ve siparişin gönderilmesi.
/// Katalog yerel depodan açılır, sürümü değiştiyse sunucudan yenilenir; sepet sayfadan çıkınca
/// taslak olarak saklanır, dönüşte geri kurulur.
/// </summary>
public sealed partial class SiparisVerViewModel : ObservableObject
{
    /// <summary>Sipariş açıklamasının en çok uzunluğu (sayaçta da gösterilir).</summary>
    private const int AciklamaSiniri = 500;

    private readonly ISiparisService _siparisler;
    private readonly IUrunKatalogDeposu _katalogDeposu;
    private readonly SiparisTaslakDeposu _taslaklar;

    /// <summary>
    /// These are the products the search runs over; the list is empty until KataloguKur has run.
    /// </summary>
    private IReadOnlyList<Urun> _urunler = [];
    /// <summary>
    /// The version of the built catalog, compared with the server's version to decide whether to
    /// refetch.
    /// </summary>
    private string? _katalogSurumu;
    /// <summary>
    /// Set by the first built catalog, local or server. Only Sifirla clears it, so a later failed
    /// refresh keeps the form visible.
    /// </summary>
    private bool _katalogHazir;
    /// <summary>
    /// Guards against overlapping catalog loads.
    /// </summary>
    private bool _yukleniyor;
    private bool _aramaSonucsuz;
    /// <summary>
    /// The next id handed to a cart line. It grows by one per line and is stored in the draft, so
    /// restored and new lines do not collide.
    /// </summary>
    private long _siradakiId = 1;
    /// <summary>
    /// The line count at the moment of sending, compared with the count the server reports.
    /// </summary>
    private int _gonderilenSatirSayisi;

    public SiparisVerViewModel(ISiparisService siparisler, IUrunKatalogDeposu katalogDeposu, SiparisTaslakDeposu taslaklar)
    {
        _siparisler = siparisler;
        _katalogDeposu = katalogDeposu;
        _taslaklar = taslaklar;
    }

    /// <summary>Aramaya uyan ürünler (öneri listesi).</summary>
    public BulkObservableCollection<UrunSatir> AramaSonuclari { get; } = [];

    /// <summary>Sepet satırları.</summary>
    public BulkObservableCollection<SepetSatir> Satirlar { get; } = [];

    /// <summary>Siparişin tekrar gönderimlerde aynı kalan kimliği — sunucu aynı siparişi iki kez yazmaz.</summary>
    public string IstekKimligi { get; private set; } = YeniKimlik();

    [ObservableProperty] public partial string UrunAramaMetni { get; set; } = string.Empty;
    [ObservableProperty] public partial bool FiyatCekiliyor { get; set; }
    [ObservableProperty] public partial string Aciklama { get; set; } = string.Empty;
    [ObservableProperty] public partial string? BilgiMesaji { get; set; }
    [ObservableProperty] public partial string? HataMesaji { get; set; }

    /// <summary>Katalog isteğinin HTTP kodu; hata yoksa null.</summary>
    [ObservableProperty] public partial int? HataKodu { get; set; }

    [ObservableProperty] public partial bool Gonderiliyor { get; set; }

    /// <summary>Son gönderimin sonucu; onay diyaloğu kapanınca null olur.</summary>
    [ObservableProperty] public partial SiparisSonucu? Sonuc { get; set; }

    // --- Sayfa durumu ----------------------------------------------------------------------------

    public bool YuklemeGosterilsin => _yukleniyor && !_katalogHazir;

    /// <summary>403/404: bu hesap için sipariş modülü açık değil.</summary>
    public bool ModulHazirDegil => HataKodu is 403 or 404 && !_katalogHazir;

    /// <summary>
    /// The error view shows only while no catalog exists. After the catalog is built, a failed
    /// refresh leaves the form on screen. A 403 or 404 shows the module message instead of the
    /// error.
    /// </summary>
    public bool HataGosterilsin => HataMesaji is not null && !_katalogHazir && !ModulHazirDegil;

    public bool FormGosterilsin => _katalogHazir;

    // --- Arama -----------------------------------------------------------------------------------

    public bool AramaDolu => UrunAramaMetni.Length > 0;
    public bool AramaSonucVar => AramaSonuclari.Count > 0;
    public bool AramaSonucsuz => _aramaSonucsuz;
    public string AramaSonucsuzMesaji => $"\"{UrunAramaMetni}\" için sonuç bulunamadı.";

    // --- Sepet -----------------------------------------------------------------------------------

    public bool SepetVar => Satirlar.Count > 0;
    public bool SepetBos => Satirlar.Count == 0;
    public string KalemBasligi => $"{Satirlar.Count} kalem";

    /// <summary>
    /// The totals are summed from the lines on every read; ToplamlariTazele only tells the view to
    /// read them again.
    /// </summary>
    public string AraToplamMetni => Bicim.Tl(Satirlar.Sum(s => s.Tutar));
    public bool IskontoVar => Satirlar.Any(s => s.IskontoVar);
    public string IskontoToplamMetni => Bicim.Tl(Satirlar.Sum(s => s.IskontoTutar));
    public string KdvToplamMetni => Bicim.Tl(Satirlar.Sum(s => s.KdvTutar));
    public string GenelToplamMetni => Bicim.Tl(Satirlar.Sum(s => s.SatirToplam));
    public bool FiyatsizKalemVar => Satirlar.Any(s => s.FiyatYok);

    public string AciklamaSayaci => $"{Aciklama.Length}/{AciklamaSiniri}";

    public bool TemizlenebilirMi => SepetVar || Aciklama.Length > 0;

    // --- Gönderim --------------------------------------------------------------------------------

    public bool Gonderilebilir => SepetVar && !Gonderiliyor;
    public string GonderButonMetni => Gonderiliyor ? "Gönderiliyor…" : "Siparişi gönder";

    public string SonucBelgeNo => Sonuc?.BelgeNo ?? string.Empty;
    public string SonucOzet => Sonuc is { } s ? $"{s.SatirSayisi} kalem · {Bicim.Tl(s.GenelToplam)}" : string.Empty;
    public bool SonucSatirFarkiVar => Sonuc is { } s && s.SatirSayisi != _gonderilenSatirSayisi;
    public string SonucSatirFarkiMesaji => Sonuc is { } s
        ? $"Gönderilen {_gonderilenSatirSayisi} kalemden {s.SatirSayisi} kalem kaydedildi. Eksik kalemler için temsilcinizle görüşün."
        : string.Empty;

    // --- Yaşam döngüsü ---------------------------------------------------------------------------

    /// <summary>Sayfaya girerken saklı taslağı (satırlar, açıklama, istek kimliği) geri kurar.</summary>
    public void Hazirla()
    {
        // With no stored draft, the current cart is left as it is.
        if (_taslaklar.Oku() is not { } taslak)
        {
            return;
        }
        // The id counter is restored first so restored lines continue from it. For example,
        // SiradakiId 7 with two lines gives ids 7 and 8, and the counter ends at 9.
        _siradakiId = taslak.SiradakiId;
        // Unsubscribes from the current lines before ReplaceAll drops them.
        SatirlariBirak();
        var satirlar = taslak.Satirlar.Select(t => SepetSatir.TaslaktanKur(_siradakiId++, t)).ToList();
        foreach (var satir in satirlar)
        {
            satir.Degisti += Satir_Degisti;
        }
        Satirlar.ReplaceAll(satirlar);
        Aciklama = taslak.Aciklama;
        IstekKimligi = taslak.IstekKimligi;
        // Recomputes the duplicate marks and notifies every cart summary.
        SepetDegisti();
    }

    /// <summary>Sayfadan çıkarken sepeti taslak olarak saklar.</summary>
    public void Ayril()
    {
        // An empty cart with no description clears the stored draft instead of saving an empty
        // one.
        if (Satirlar.Count == 0 && Aciklama.Length == 0)
        {
            _taslaklar.Temizle();
            return;
        }
        _taslaklar.Yaz(new SiparisTaslagi(Satirlar.Select(s => s.TaslagaCevir()).ToList(), Aciklama, _siradakiId, IstekKimligi));
    }

    [RelayCommand]
    private Task LoadAsync(CancellationToken ct = default) => KataloguYukleAsync(ct);

    [RelayCommand]
    private Task TekrarDeneAsync(CancellationToken ct = default) => KataloguYukleAsync(ct);

    /// <summary>
    /// Kataloğu önce yerel depodan açar; sunucudaki sürüm farklıysa (ya da sürüm okunamadıysa) ürünleri
    /// yeniden çekip depoya yazar.
    /// </summary>
    private async Task KataloguYukleAsync(CancellationToken ct)
    {
        // A call made while a load runs returns at once; it does not wait.
        if (_yukleniyor) return;

        _yukleniyor = true;
        HataMesaji = null;
        HataKodu = null;
        DurumlariTazele();
        try
        {
            // The local store is used only when no catalog is built yet, so a retry does not
            // replace server data with the stored copy.
            if (!_katalogHazir && _katalogDeposu.Oku() is { } yerel)
            {
                KataloguKur(yerel);
            }

            var surum = await _siparisler.GetUrunKatalogSurumuAsync(ct);
            ct.ThrowIfCancellationRequested();
            // Refetches when no catalog exists, when the server gives no version, or when the
            // versions differ. For example, a stored "v3" against a server "v4" triggers a fetch
            // that is then written back to the store.
            if (!_katalogHazir || surum is null || surum != _katalogSurumu)
            {
                var katalog = await _siparisler.GetUrunlerimAsync(ct);
                ct.ThrowIfCancellationRequested();
                KataloguKur(katalog);
                _katalogDeposu.Yaz(katalog);
            }
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct)) { }
        catch (Exception ex)
        {
            // Records the status code and message. The state properties decide whether they are
            // shown, depending on whether a catalog already exists.
            HataKodu = (int?)ApiHata.Kod(ex);
            HataMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            _yukleniyor = false;
            // Runs after success, error or cancel, so the loading view never stays on.
            DurumlariTazele();
        }
    }

    private void KataloguKur(UrunKatalogu katalog)
    {
        _urunler = katalog.Urunler;
        _katalogSurumu = katalog.Surum;
        _katalogHazir = true;
        // Reapplies the current search text so the suggestions reflect the newly built catalog.
        AramayiUygula();
    }

    /// <summary>
    /// Tekliften ya da ürün hareketlerinden gelen kalemleri sepete ekler. Her kalemin fiyatı sorulur;
    /// fiyatı bulunamayan kalem de eklenir (fiyatını temsilci belirler).
    /// </summary>
    public async Task KalemleriAktarAsync(IReadOnlyList<SepetIstegi> kalemler)
    {
        // These counts feed the summary message. Blank codes count in neither of them.
        int eklenen = 0;
        int fiyatsiz = 0;
        FiyatCekiliyor = true;
        try
        {
            foreach (var kalem in kalemler)
            {
                var kod = kalem.StokKod.Trim();
                if (kod.Length == 0) continue;

                UrunFiyat? fiyat;
                try
                {
                    fiyat = await _siparisler.GetUrunFiyatimAsync(kod);
                }
                catch (Exception)
                {
                    fiyat = null; // aktarılan kalem kaybolmasın; fiyatsız eklenir
                }
                if (fiyat is null) fiyatsiz++;

                // This is an exact, case-sensitive lookup; urun is null when the code is not in
                // the loaded catalog.
                var urun = _urunler.FirstOrDefault(u => string.Equals(u.Kod, kod, StringComparison.Ordinal));
                // An item without a quantity gets empty quantity text, which MiktariTamamla fills
                // before sending.
                string miktarMetni = kalem.Miktar is { } m ? SiparisSayi.Metin(m) : string.Empty;
                SatirEkle(SepetSatir.AktarimdanKur(_siradakiId++, kod, fiyat, urun, miktarMetni));
                eklenen++;
            }
        }
        finally
        {
            FiyatCekiliyor = false;
        }

        // If nothing was added, no message is shown, for example when the list is empty or every
        // code is blank.
        if (eklenen == 0) return;
        BilgiMesaji = fiyatsiz == 0
            ? $"{eklenen} kalem sepete aktarıldı."
            : $"{eklenen} kalem sepete aktarıldı; {fiyatsiz} kalemin fiyatı bulunamadı, fiyatını temsilciniz belirleyecek.";
    }

    /// <summary>Oturum kapanınca sepet, taslak, katalog ve ekran durumu boşaltılır.</summary>
    public void Sifirla()
    {
        // Cancels any running load first so it cannot rebuild the catalog after the reset.
        LoadCommand.Cancel();
        TekrarDeneCommand.Cancel();
        SatirlariBirak();
        Satirlar.ReplaceAll([]);
        _taslaklar.Temizle();
        _urunler = [];
        _katalogSurumu = null;
        _katalogHazir = false;
        _yukleniyor = false;
        _siradakiId = 1;
        // A fresh id ensures the next session's order is not tied to the previous one.
        IstekKimligi = YeniKimlik();
        UrunAramaMetni = string.Empty;
        Aciklama = string.Empty;
        BilgiMesaji = null;
        HataMesaji = null;
        HataKodu = null;
        Sonuc = null;
        AramayiUygula();
        SepetDegisti();
        DurumlariTazele();
    }

    // --- Arama -----------------------------------------------------------------------------------

    public void AramayiTemizle() => UrunAramaMetni = string.Empty;

    partial void OnUrunAramaMetniChanged(string value) => AramayiUygula();

    private void AramayiUygula()
    {
        // Empty or whitespace text gives no suggestions and does not count as "no results".
        var parcalar = TurkceArama.Parcala(UrunAramaMetni);
        AramaSonuclari.ReplaceAll(parcalar.Length == 0
            ? []
            : _urunler.Where(u => TurkceArama.IcerirHepsi(u.AramaIndeksi, parcalar)).Select(u => new UrunSatir(u)).ToList());
        // "No results" holds only when there are search parts and none of them matched.
        _aramaSonucsuz = parcalar.Length > 0 && AramaSonuclari.Count == 0;
        Bildir(nameof(AramaDolu), nameof(AramaSonucVar), nameof(AramaSonucsuz), nameof(AramaSonucsuzMesaji));
    }

    /// <summary>Seçilen ürünü fiyatıyla sepete ekler; fiyat listesinde yoksa fiyatsız eklenir.</summary>
    [RelayCommand]
    private async Task UrunEkleAsync(UrunSatir? urun)
    {
        // FiyatCekiliyor is shared with KalemleriAktarAsync, so a pick is ignored while any price
        // fetch runs.
        if (urun is null || FiyatCekiliyor) return;

        FiyatCekiliyor = true;
        try
        {
            UrunFiyat? fiyat;
            try
            {
                // Only a 404 counts as "no price". Any other error reaches the outer catch, adds
                // no line and keeps the search text.
                fiyat = await _siparisler.GetUrunFiyatimAsync(urun.Kaynak.Kod);
            }
            catch (Exception ex) when (ApiHata.Kod(ex) == HttpStatusCode.NotFound)
            {
                fiyat = null; // fiyat listesinde yok
            }
            SatirEkle(fiyat is null
                ? SepetSatir.AktarimdanKur(_siradakiId++, urun.Kaynak.Kod, null, urun.Kaynak, string.Empty)
                : SepetSatir.Olustur(_siradakiId++, urun.Kaynak, fiyat));
            // Clearing the text also clears the suggestions through OnUrunAramaMetniChanged.
            UrunAramaMetni = string.Empty;
        }
        catch (Exception ex)
        {
            BilgiMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            FiyatCekiliyor = false;
        }
    }

    // --- Sepet -----------------------------------------------------------------------------------

    [RelayCommand]
    private void SatirSil(SepetSatir? satir)
    {
        if (satir is null) return;
        // Unsubscribes so the removed line can no longer trigger total refreshes.
        satir.Degisti -= Satir_Degisti;
        Satirlar.Remove(satir);
        SepetDegisti();
    }

    public void BirimCarp(SepetSatir satir, decimal carpan) => satir.BirimUygula(carpan);

    public void MiktarOdaklandi(SepetSatir? satir) => satir?.MiktarUyariyiKaldir();

    public void MiktarTamamla(SepetSatir satir) => satir.MiktariTamamla();

    /// <summary>Sepeti ve açıklamayı siler; sonraki sipariş yeni bir istek kimliğiyle gider.</summary>
    public void TaslagiSil()
    {
        SatirlariBirak();
        Satirlar.ReplaceAll([]);
        Aciklama = string.Empty;
        _taslaklar.Temizle();
        // Unlike Ayril, this also replaces IstekKimligi.
        IstekKimligi = YeniKimlik();
        SepetDegisti();
    }

    public void MesajGosterildi() => BilgiMesaji = null;

    partial void OnAciklamaChanged(string value)
    {
        // Text over 500 characters is cut to 500. Setting Aciklama calls this handler again with
        // the cut value, and that second call sends the notifications, so the return prevents a
        // duplicate.
        if (value.Length > AciklamaSiniri)
        {
            Aciklama = value[..AciklamaSiniri];
            return;
        }
        Bildir(nameof(AciklamaSayaci), nameof(TemizlenebilirMi));
    }

    private void SatirEkle(SepetSatir satir)
    {
        // Subscribes before the line is added, so edits made afterwards always refresh the totals.
        satir.Degisti += Satir_Degisti;
        Satirlar.Add(satir);
        SepetDegisti();
    }

    private void SatirlariBirak()
    {
        foreach (var satir in Satirlar)
        {
            satir.Degisti -= Satir_Degisti;
        }
    }

    private void Satir_Degisti(object? sender, EventArgs e) => ToplamlariTazele();

    /// <summary>Satır eklenip çıkınca: mükerrer işaretleri ve bütün sepet özetleri.</summary>
    private void SepetDegisti()
    {
        // Stock codes are compared case-sensitively. Two lines with "A1" are both marked Mukerrer,
        // while "A1" and "a1" are not.
        var tekrarlar = Satirlar.GroupBy(s => s.StokKod, StringComparer.Ordinal)
            .Where(g => g.Count() > 1)
            .Select(g => g.Key)
            .ToHashSet(StringComparer.Ordinal);
        foreach (var satir in Satirlar)
        {
            satir.Mukerrer = tekrarlar.Contains(satir.StokKod);
        }
        Bildir(nameof(SepetVar), nameof(SepetBos), nameof(KalemBasligi), nameof(FiyatsizKalemVar),
            nameof(TemizlenebilirMi), nameof(Gonderilebilir));
        ToplamlariTazele();
    }

    private void ToplamlariTazele() => Bildir(nameof(AraToplamMetni), nameof(IskontoVar), nameof(IskontoToplamMetni),
        nameof(KdvToplamMetni), nameof(GenelToplamMetni));

    // --- Gönderim --------------------------------------------------------------------------------

    /// <summary>
    /// Sepeti sipariş olarak gönderir. Miktarı boş bırakılmış satırlar önce 1'e tamamlanıp işaretlenir ve
    /// gönderim durur — kullanıcı varsayılan miktarı görüp onaylasın.
    /// </summary>
    [RelayCommand]
    private async Task GonderAsync()
    {
        if (!Gonderilebilir) return;

        bool tamamlanan = false;
        foreach (var satir in Satirlar)
        {
            // The call sits on the right of |=, so every line is filled in a single pass, not only
            // the first blank one.
            tamamlanan |= satir.MiktariTamamla();
        }
        // Stops once any line was filled, so the user sees the default of 1 before resending.
        if (tamamlanan)
        {
            BilgiMesaji = "Miktarı boş bırakılan kalemler 1 olarak dolduruldu; kontrol edip yeniden gönderin.";
            return;
        }
        // Zero or negative quantities block sending, and the cart is left untouched.
        if (Satirlar.Any(s => s.Miktar <= 0m))
        {
            BilgiMesaji = "Miktarı sıfır olan kalemler var; miktarı girin ya da kalemi silin.";
            return;
        }

        Gonderiliyor = true;
        BilgiMesaji = null;
        try
        {
            // Stored before the call so SonucSatirFarkiVar can compare it with the server's count.
            _gonderilenSatirSayisi = Satirlar.Count;
            // IstekKimligi changes only in TaslagiSil and Sifirla, so a resend after a failure
            // reuses the same id.
            var sonuc = await _siparisler.SiparisOlusturAsync(Aciklama, IstekKimligi,
                Satirlar.Select(s => (s.StokKod, s.Miktar)).ToList());
            // A null result keeps the cart and id, so the user can resend.
            if (sonuc is null)
            {
                BilgiMesaji = "Sipariş kaydedilemedi. Tekrar deneyin.";
                return;
            }
            Sonuc = sonuc;
        }
        catch (Exception ex)
        {
            BilgiMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            Gonderiliyor = false;
        }
    }

    /// <summary>Sonuç diyaloğu kapanınca sepet ve taslak boşalır, sonraki sipariş için yeni kimlik alınır.</summary>
    public void OnayKapat()
    {
        // Clears the cart before Sonuc, so the result dialog closes only after the cart is empty.
        TaslagiSil();
        Sonuc = null;
    }

    partial void OnGonderiliyorChanged(bool value) => Bildir(nameof(Gonderilebilir), nameof(GonderButonMetni));

    partial void OnSonucChanged(SiparisSonucu? value) => Bildir(nameof(SonucBelgeNo), nameof(SonucOzet),
        nameof(SonucSatirFarkiVar), nameof(SonucSatirFarkiMesaji));

    /// <summary>
    /// The error and code both feed the page-state properties, so either change re-notifies all
    /// four.
    /// </summary>
    partial void OnHataMesajiChanged(string? value) => DurumlariTazele();

    partial void OnHataKoduChanged(int? value) => DurumlariTazele();

    private void DurumlariTazele() => Bildir(nameof(YuklemeGosterilsin), nameof(ModulHazirDegil),
        nameof(HataGosterilsin), nameof(FormGosterilsin));

    private void Bildir(params string[] adlar)
    {
        foreach (var ad in adlar)
        {
            OnPropertyChanged(ad);
        }
    }

    /// <summary>
    /// Formatted with "N": 32 hex digits without hyphens.
    /// </summary>
    private static string YeniKimlik() => Guid.NewGuid().ToString("N");
}
