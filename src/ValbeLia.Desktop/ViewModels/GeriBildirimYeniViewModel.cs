/*
 * Collects a feedback category and text, sends them once through the injected service, and keeps
 * either the returned id or an error message. The derived flags Gonderilebilir and HataVar are
 * re-announced from partial change hooks, so bindings refresh whenever the text, the sending state
 * or the error changes.
 */
using System.Net;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Geri bildirim oluşturma sayfasının ViewModel'i.
/// Sunucu 403 veya 404 dönerse "bu özellik henüz aktif değil" bilgi mesajı gösterir.
/// </summary>
public sealed partial class GeriBildirimYeniViewModel : ObservableObject
{
    private readonly IGeriBildirimService _servis;

    [ObservableProperty] private GeriBildirimKategori _kategori = default;
    [ObservableProperty] private string _metin = string.Empty;
    [ObservableProperty] private bool _gonderiliyor;
    [ObservableProperty] private string? _hataMesaji;
    [ObservableProperty] private long? _olusturulanId;

    public GeriBildirimYeniViewModel(IGeriBildirimService servis)
    {
        _servis = servis;
    }

    /// <summary>
    /// True only for text with non-whitespace content while no send is running, so text of only
    /// spaces gives false.
    /// </summary>
    public bool Gonderilebilir =>
        !string.IsNullOrWhiteSpace(Metin) && !Gonderiliyor;

    public bool HataVar => HataMesaji is not null;

    /// <summary>Bağlı UI için kategori enum'una indeks değeri (combo için).</summary>
    public int KategoriIndeksi
    {
        get => (int)Kategori;
        set
        {
            // A negative index, such as -1 from a combo box with no selection, is ignored and
            // Kategori keeps its value.
            if (value < 0) return;
            Kategori = (GeriBildirimKategori)value;
            // Needed because the generated Kategori setter announces only Kategori, not this
            // derived index.
            OnPropertyChanged(nameof(KategoriIndeksi));
        }
    }

    public async Task GonderAsync(CancellationToken ct = default)
    {
        var metin = Metin.Trim();
        // Stops on empty trimmed text, a send already running, or an id already created, so a
        // click after success sends nothing.
        if (metin.Length == 0 || Gonderiliyor || OlusturulanId.HasValue) return;

        Gonderiliyor = true;
        // Cleared before the attempt so HataVar turns false during a retry.
        HataMesaji = null;
        try
        {
            var id = await _servis.OlusturAsync(Kategori, metin, ct);
            OlusturulanId = id;
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            // 403/404 — endpoint/yetki yok; nötr mesaj.
            var kod = ApiHata.Kod(ex);
            // Any other failure shows the text from ApiHata.Mesaj.
            HataMesaji = kod is HttpStatusCode.Forbidden or HttpStatusCode.NotFound
                ? "Geri bildirim bölümü henüz aktif değil. Yakında kullanımınıza açılacak."
                : ApiHata.Mesaj(ex);
        }
        finally
        {
            // Runs after success, failure or cancellation alike, so Gonderilebilir can turn true
            // again.
            Gonderiliyor = false;
        }
    }

    partial void OnMetinChanged(string value) => OnPropertyChanged(nameof(Gonderilebilir));
    partial void OnGonderiliyorChanged(bool value) => OnPropertyChanged(nameof(Gonderilebilir));
    partial void OnHataMesajiChanged(string? value) => OnPropertyChanged(nameof(HataVar));
}
