/*
 * Base for list screens that keeps loading, search, error and loaded state as observable fields.
 * It derives display flags such as empty, no-result or stale-data states by building a fresh
 * ListeDurumu from those fields and the subclass's two counts on every read. These derived flags
 * raise no change events by themselves, so subclasses call DurumlariTazele after loading or
 * filtering. Search edits go to the AramaDegisti hook.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.ViewModels;

public abstract partial class ListeEkraniViewModel : ObservableObject
{
    [ObservableProperty] private bool isLoading;
    [ObservableProperty] private string aramaMetni = string.Empty;
    [ObservableProperty] private string? hataMesaji;
    [ObservableProperty] private int? hataKodu;
    [ObservableProperty] private bool veriYuklendi;

    /// <summary>
    /// Supplied by the subclass and read along with the fields below each time any derived flag is
    /// evaluated.
    /// </summary>
    protected abstract int HamSayi { get; }
    protected abstract int GorunenSayi { get; }

    /// <summary>
    /// A new snapshot is built on each property read, so the flags reflect the current fields and
    /// counts and nothing is cached.
    /// </summary>
    private ListeDurumu Durum => new(IsLoading, VeriYuklendi, HataMesaji, HataKodu, HamSayi, GorunenSayi);

    public bool ModulHazirDegil => Durum.ModulHazirDegil;
    public bool GercekHataVar => Durum.GercekHataVar;
    public bool BayatVeriVar => Durum.BayatVeriVar;
    public bool HicKayitYok => Durum.HicKayitYok;
    public bool AramaSonucsuz => Durum.AramaSonucsuz;
    public bool ListeVar => Durum.ListeVar;
    public bool AramaKutusuVar => Durum.AramaKutusuVar;
    public bool ArkaPlanYenileme => Durum.ArkaPlanYenileme;

    public string AramaSonucsuzMesaji => $"\"{AramaMetni}\" için sonuç bulunamadı.";
    public bool AramaDolu => AramaMetni.Length > 0;

    /// <summary>
    /// Changing a field or count does not notify these properties, so call this after state changes
    /// to make bound views re-read each derived flag.
    /// </summary>
    protected virtual void DurumlariTazele()
    {
        OnPropertyChanged(nameof(ModulHazirDegil));
        OnPropertyChanged(nameof(GercekHataVar));
        OnPropertyChanged(nameof(BayatVeriVar));
        OnPropertyChanged(nameof(HicKayitYok));
        OnPropertyChanged(nameof(AramaSonucsuz));
        OnPropertyChanged(nameof(AramaSonucsuzMesaji));
        OnPropertyChanged(nameof(ListeVar));
        OnPropertyChanged(nameof(AramaKutusuVar));
        OnPropertyChanged(nameof(AramaDolu));
        OnPropertyChanged(nameof(ArkaPlanYenileme));
    }

    protected virtual void AramaDegisti() { }

    /// <summary>
    /// Assigning AramaMetni invokes AramaDegisti only when the text was non-empty, because the
    /// generated setters skip unchanged values.
    /// </summary>
    protected void DurumuSifirla()
    {
        AramaMetni = string.Empty;
        VeriYuklendi = false;
        IsLoading = false;
        HataMesaji = null;
        HataKodu = null;
    }

    /// <summary>
    /// IsLoading is the only field that notifies a derived flag automatically.
    /// </summary>
    partial void OnIsLoadingChanged(bool value) => OnPropertyChanged(nameof(ArkaPlanYenileme));
    partial void OnAramaMetniChanged(string value) => AramaDegisti();
}
