/*
 * Wraps one catalog item as a bindable list row. It exposes the item's name, category and size,
 * and derives status text, badge visibility, glyphs and image flags from a few observable flags.
 * Each generated setter raises change notifications for the derived properties that read it, so
 * the bound UI refreshes without manual calls. DurumTazele reloads the download and update flags
 * from a catalog store. The two image methods decode a file at a fixed width and assign it to
 * Kapak or KucukResim.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Katalogdaki bir öğenin listede gösterilen satırı — indirme durumu ve ilerlemesiyle.</summary>
public sealed partial class KatalogSatir : ObservableObject, IErisimAdi
{
    public KatalogSatir(Katalog katalog)
    {
        Kaynak = katalog;
    }

    public Katalog Kaynak { get; }

    public string Ad => Kaynak.Ad;
    public string Kategori => Kaynak.Kategori;
    public string BoyutMetni => Kaynak.BoyutMetni;

    /// <summary>Portalda yeni eklendi — vurgu rozetiyle belirtilir.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(VurguMetni))]
    public partial bool Yeni { get; set; }

    /// <summary>Portalda güncellendi — vurgu rozetinde "Güncellendi" gösterilir.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(VurguMetni))]
    public partial bool Guncellendi { get; set; }

    /// <summary>
    /// The badge reads "Güncellendi" when both Yeni and Guncellendi are set.
    /// </summary>
    public string VurguMetni => Guncellendi ? "Güncellendi" : "Yeni";

    /// <summary>Tam indirilmiş ve güncellemesi yok.</summary>
    public bool Guncel => Indirilmis && !GuncellemeVar;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(DurumMetni)), NotifyPropertyChangedFor(nameof(NisanVar))]
    public partial bool Indiriliyor { get; set; }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(DurumMetni)), NotifyPropertyChangedFor(nameof(YuzdeMetni)), NotifyPropertyChangedFor(nameof(BelirsizIlerleme))]
    public partial double Ilerleme { get; set; }

    /// <summary>
    /// Changing this flag also re-raises Guncel, NisanVar and YerTutucuVar, because all three are
    /// computed from it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(DurumMetni)), NotifyPropertyChangedFor(nameof(DurumEki)), NotifyPropertyChangedFor(nameof(Guncel)), NotifyPropertyChangedFor(nameof(NisanVar)), NotifyPropertyChangedFor(nameof(YerTutucuVar))]
    public partial bool Indirilmis { get; set; }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(DurumMetni)), NotifyPropertyChangedFor(nameof(DurumEki)), NotifyPropertyChangedFor(nameof(DurumEkiVurgulu)), NotifyPropertyChangedFor(nameof(Guncel)), NotifyPropertyChangedFor(nameof(NisanVar)), NotifyPropertyChangedFor(nameof(NisanGlyph)), NotifyPropertyChangedFor(nameof(NisanIpucu)), NotifyPropertyChangedFor(nameof(YerTutucuVar))]
    public partial bool GuncellemeVar { get; set; }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(KapakVar))]
    public partial BitmapImage? Kapak { get; set; }

    [ObservableProperty, NotifyPropertyChangedFor(nameof(KucukResimVar)), NotifyPropertyChangedFor(nameof(KapakVar)), NotifyPropertyChangedFor(nameof(YerTutucuVar))]
    public partial BitmapImage? KucukResim { get; set; }

    /// <summary>Küçük resim atanmış mı.</summary>
    public bool KucukResimVar => KucukResim is not null;

    /// <summary>Küçük resim yoksa ve kapak yüklüyse kapak gösterilir.</summary>
    public bool KapakVar => KucukResim is null && Kapak is not null;

    /// <summary>
    /// The placeholder appears only for a fully current item that has no thumbnail yet.
    /// </summary>
    public bool YerTutucuVar => Guncel && KucukResim is null;

    /// <summary>
    /// The action badge is hidden while a download runs and once the item is current. It stays
    /// visible for items that are not downloaded or that have an update.
    /// </summary>
    public bool NisanVar => !Indiriliyor && !Guncel;

    /// <summary>Nişanın glifi — güncelleme ya da indirme yönüne göre.</summary>
    public string NisanGlyph => GuncellemeVar ? "\uE895" : "\uE896";

    /// <summary>Düğmenin erişebilirlik adı</summary>
    public string NisanIpucu => GuncellemeVar ? "Güncelle" : "İndir";

    /// <summary>
    /// The first matching case wins: downloading, then update available, then downloaded, then not
    /// downloaded. For example, Ilerleme 42.6 while downloading renders "İndiriliyor… %43", and 0
    /// renders without a percentage.
    /// </summary>
    public string DurumMetni => Indiriliyor
        ? (Ilerleme > 0 ? $"İndiriliyor… %{Ilerleme:0}" : "İndiriliyor…")
        : GuncellemeVar ? $"Güncelleme var · {BoyutMetni}"
        : Indirilmis ? $"İndirildi · anında açılır · {BoyutMetni}"
        : $"İndirilmedi · {BoyutMetni}";

    /// <summary>
    /// A downloaded, current item gets an empty suffix.
    /// </summary>
    public string DurumEki => GuncellemeVar ? " · Güncelleme var" : Indirilmis ? string.Empty : " · İndirilmedi";

    public bool DurumEkiVurgulu => GuncellemeVar;

    /// <summary>
    /// The cover is decoded at 120 logical pixels wide and the thumbnail at 380.
    /// </summary>
    public Task KapagiUygulaAsync(string yol) => GorseliUygulaAsync(yol, 120, k => Kapak = k);

    public Task KucukResmiUygulaAsync(string yol) => GorseliUygulaAsync(yol, 380, k => KucukResim = k);

    /// <summary>Yol boşsa görsel temizlenir; dosya açılamazsa ya da görsel bozuksa önceki görsel kalır.</summary>
    private static async Task GorseliUygulaAsync(string yol, int cozumGenisligi, Action<BitmapImage> ata)
    {
        // An empty or null path clears the target by assigning null.
        if (string.IsNullOrEmpty(yol))
        {
            ata(null!);
            return;
        }
        try
        {
            // Setting DecodePixelWidth makes the image decode at the target width instead of the
            // file's full resolution.
            var g = new BitmapImage { DecodePixelType = DecodePixelType.Logical, DecodePixelWidth = cozumGenisligi };
            // The stream is disposed once SetSourceAsync finishes, and only after that is the
            // image assigned.
            await using (var akim = new FileStream(yol, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                await g.SetSourceAsync(akim.AsRandomAccessStream());
            }
            // Assignment happens only after a successful decode, so any exception skips it and
            // leaves the earlier image in place.
            ata(g);
        }
        catch { /* önceki görsel kalır */ }
    }

    /// <summary>İlerleme çubuğu belirli / belirsiz</summary>
    public bool BelirsizIlerleme => Ilerleme <= 0;

    /// <summary>Satırın sonundaki yüzde sayacı</summary>
    public string YuzdeMetni => $"%{Ilerleme:0}";

    /// <summary>İndirme ve güncelleme durumunu depodan yeniden okur.</summary>
    public void DurumTazele(IKatalogDeposu depo)
    {
        // The setters raise notifications for every derived status property that depends on these
        // flags.
        Indirilmis = depo.IndirilmisMi(Kaynak);
        GuncellemeVar = depo.GuncellemeVarMi(Kaynak);
        // KapakVar is raised explicitly so its binding is re-evaluated on each refresh.
        OnPropertyChanged(nameof(KapakVar));
    }

    /// <summary>
    /// The badge text is included only when Yeni is set; otherwise null is passed in its place.
    /// </summary>
    public string ErisimAdi => ErisimMetni.Birlestir(new[] { Ad, Kategori, DurumMetni, Yeni ? VurguMetni : null });
}
