using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Ürün Hareketlerim ekranının verisi. Gelen stok hareketleri ürün koduna
/// göre gruplanır; her grup kendi satırlarıyla gösterilir.
///
/// Arama: grubun arama indeksinde geçen tüm parçaları arar (Türkçe'ye duyarlı).
/// </summary>
public sealed partial class UrunHareketlerimViewModel(IStokService stoklar) : ListeEkraniViewModel
{
    private readonly IStokService _stoklar = stoklar;

    private IReadOnlyList<UrunGrubuGorunum> _tumu = [];

    /// <summary>Filtreli ürün grupları — liste bunu basar.</summary>
    public BulkObservableCollection<UrunGrubuGorunum> Gruplar { get; } = [];

    protected override int HamSayi => _tumu.Count;
    protected override int GorunenSayi => Gruplar.Count;

    /// <summary>Ürün sayısı sayacı — alt satır "ürün".</summary>
    public string GorunenUrunSayisi => Gruplar.Count.ToString(Bicimler.Tr);

    /// <summary>Toplam hareket (fatura satırı) sayısı — alt satır "hareket".</summary>
    public string GorunenHareketSayisi => Gruplar.Sum(g => g.Satirlar.Count).ToString(Bicimler.Tr);

    [RelayCommand]
    private async Task LoadAsync(CancellationToken ct = default) => await YukleAsync(false, ct);

    [RelayCommand]
    private async Task YenileAsync(CancellationToken ct = default) => await YukleAsync(true, ct);

    // Veri geldiyse (VeriYuklendi) açılışta TEKRAR ÇEKİLMEZ — geri dönmek boş
    // ekran göstermesin. Yenile düğmesi zorla ister.
    private async Task YukleAsync(bool zorla, CancellationToken ct = default)
    {
        // Overlapping loads are dropped, not queued: a second Load or Yenile while one runs
        // returns at once.
        if (IsLoading) return;
        if (VeriYuklendi && !zorla) return;
        IsLoading = true;
        // Clear the previous error before retrying so a stale message isn't shown beside fresh
        // data.
        HataMesaji = null;
        HataKodu = null;
        try
        {
            var satirlar = await _stoklar.GetStokHareketlerimAsync(ct: ct);
            // Stop before replacing _tumu or setting VeriYuklendi if the page closed while the
            // fetch was finishing.
            ct.ThrowIfCancellationRequested();
            // Groups are built once per load; searching filters this cached list and never calls
            // the service.
            _tumu = UrunHareketGrubu.Grupla(satirlar).Select(g => new UrunGrubuGorunum(g)).ToList();
            VeriYuklendi = true;
            FiltreyiUygula();
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Ekrandan çıkıldı — hata gösterme, veri zaten kaldığı yerde.
        }
        catch (Exception e)
        {
            HataKodu = (int?)ApiHata.Kod(e);
            HataMesaji = ApiHata.Mesaj(e);
        }
        finally
        {
            // Runs on every path, including errors and cancellation, so a later load is never
            // blocked.
            IsLoading = false;
            DurumlariTazele();
        }
    }

    /// <summary>Aramayı sıfırlar — ekrandan çıkarken kullanılır (geri dönünce eski arama kalmasın).</summary>
    public void AramayiTemizle() => AramaMetni = string.Empty;

    protected override void AramaDegisti() => FiltreyiUygula();

    private void FiltreyiUygula()
    {
        var parcalar = TurkceArama.Parcala(AramaMetni);
        // An empty parts list means no filter: every group is shown.
        var filtreli = parcalar.Length == 0
            ? _tumu.ToList()
            : _tumu.Where(g => TurkceArama.IcerirHepsi(g.AramaIndeksi, parcalar)).ToList();
        Gruplar.ReplaceAll(filtreli);
        DurumlariTazele();
    }

    protected override void DurumlariTazele()
    {
        base.DurumlariTazele();
        // These counters have no backing field, so they must be raised by hand whenever Gruplar
        // changes.
        OnPropertyChanged(nameof(GorunenUrunSayisi));
        OnPropertyChanged(nameof(GorunenHareketSayisi));
    }

    /// <summary>Sekmeden çıkınca eski ürün grupları temizlenir.</summary>
    public void Sifirla()
    {
        // Clearing _tumu too keeps a later search from bringing back the old groups.
        _tumu = [];
        Gruplar.ReplaceAll([]);
        DurumuSifirla();
        DurumlariTazele();
    }
}
