/*
 * Builds the home screen's state from the current user, the shared account view model and the
 * support badge view model. Yukle is the entry point. It fills the header texts, rebuilds each
 * card list with ReplaceAll after dropping operations the user is blocked from, starts logo
 * loading, updates the what's-new link and republishes the balance properties. Balance and badge
 * properties are computed from _cariVm and _rozet each time they are read, so they change on
 * screen only when BakiyeyiTazele or DestegiTazele raise notifications. The catalog badge is set
 * from the disk manifest first and then overwritten from the network.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Views;

namespace ValbeLia.Desktop.ViewModels;

public sealed partial class HomeViewModel : ObservableObject
{
    private readonly IAuthService _auth;
    /// <summary>
    /// Shared account state: the balance, the warning and the Cari card description read its Ozet,
    /// Cariler, loading and error fields on each access and keep no copy.
    /// </summary>
    private readonly CariHesaplarViewModel _cariVm;
    /// <summary>
    /// Supplies the support card description and the badge text used both on that card and in the
    /// profile tab title.
    /// </summary>
    private readonly GeriBildirimRozetViewModel _rozet;
    private readonly Services.YenilikDeposu _yenilikler;
    private readonly Services.LogoDeposu _logolar;
    private readonly IKatalogService _katalogServisi;
    private readonly IKatalogDeposu _katalogDeposu;
    private readonly ISettingsStore _ayarlar;

    private static readonly string SurumMetni =
        Assembly.GetExecutingAssembly().GetName().Version is { } v ? $"v{v.Major}.{v.Minor}.{v.Build}" : string.Empty;

    public HomeViewModel(
        IAuthService auth,
        CariHesaplarViewModel cariVm,
        GeriBildirimRozetViewModel rozet,
        Services.YenilikDeposu yenilikler,
        Services.LogoDeposu logolar,
        IKatalogService katalogServisi,
        IKatalogDeposu katalogDeposu,
        ISettingsStore ayarlar)
    {
        _auth = auth;
        _cariVm = cariVm;
        _rozet = rozet;
        _yenilikler = yenilikler;
        _logolar = logolar;
        _katalogServisi = katalogServisi;
        _katalogDeposu = katalogDeposu;
        _ayarlar = ayarlar;
        Kartlar = new BulkObservableCollection<PortalKart>();
        BilgilerimKartlari = new BulkObservableCollection<PortalKart>();
        LorrelinKartlari = new BulkObservableCollection<PortalKart>();
        DestekKartlari = new BulkObservableCollection<PortalKart>();
        // Evaluated once here and fixed for the object's lifetime, unlike YenilikLinkiVar, which
        // Yukle and YenilikleriGorulduIsaretle recompute.
        YenilikPenceresiAcilmali = Services.Yenilikler.Mevcut && _yenilikler.Gosterilmeli(Services.Yenilikler.SurumKodu);
    }

    /// <summary>Profil sekmesi başlığı; açık destek talebi varsa rozetle söylenir.</summary>
    public string ProfilSekmeMetni => _rozet.RozetVar ? "Profil (" + _rozet.RozetMetni + ")" : "Profil";

    /// <summary>Modül kartlarının listesi.</summary>
    public BulkObservableCollection<PortalKart> Kartlar { get; }

    /// <summary>Bilgilerim kartları.</summary>
    public BulkObservableCollection<PortalKart> BilgilerimKartlari { get; }

    /// <summary>Lorrelin kartları.</summary>
    public BulkObservableCollection<PortalKart> LorrelinKartlari { get; }

    /// <summary>Destek &amp; Bildirimler sekmesinin kartları (Geri Bildirim &amp; Destek).</summary>
    public BulkObservableCollection<PortalKart> DestekKartlari { get; }

    /// <summary>Destek kartı engelliyse sekme de gizlenir.</summary>
    public bool DestekVar => DestekKartlari.Count > 0;

    [ObservableProperty] private string _baslik = "ValbeLia";
    [ObservableProperty] private string _altBaslik = string.Empty;
    [ObservableProperty] private string _selamlama = string.Empty;
    [ObservableProperty] private string _adSoyadBuyuk = string.Empty;
    [ObservableProperty] private string _tarihMetni = string.Empty;
    /// <summary>
    /// Derived from AdSoyadBuyuk, so Yukle raises its notification by hand after setting the name.
    /// </summary>
    public bool KarsilamaVar => AdSoyadBuyuk.Length > 0;

    /// <summary>
    /// True while the summary is still loading, so the card can appear before Ozet arrives.
    /// </summary>
    public bool BakiyeKartiVar => _cariVm.Ozet is not null || _cariVm.OzetYukleniyor;
    public string BakiyeTutar => _cariVm.Ozet is { } o ? Services.Bicim.Tl(o.GosterilenTutar) : "—";
    /// <summary>
    /// With no summary the label is "Bakiye". The zero state shows only its description; any other
    /// state is prefixed with "Toplam ".
    /// </summary>
    public string BakiyeEtiket => _cariVm.Ozet is not { } s ? "Bakiye"
        : s.Durum == BakiyeDurumu.Sifir ? s.Durum.Aciklama() : "Toplam " + s.Durum.Aciklama();

    /// <summary>
    /// Falls back to Sifir when there is no summary, matching the zero branch of BakiyeEtiket.
    /// </summary>
    public BakiyeDurumu BakiyeDurum => _cariVm.Ozet?.Durum ?? BakiyeDurumu.Sifir;
    public IReadOnlyList<decimal> BakiyeSerisi => _cariVm.Ozet?.Seri ?? System.Array.Empty<decimal>();
    /// <summary>
    /// A line needs at least two points. It is also hidden while loading, even if an older series
    /// is still present.
    /// </summary>
    public bool SparklineVar => !_cariVm.OzetYukleniyor && BakiyeSerisi.Count >= 2;

    /// <summary>Borç en az bir kez sıfıra dokunmuş.</summary>
    public bool BakiyeSifiriKesiyor => _cariVm.Ozet?.SifiriKesiyor ?? false;
    /// <summary>
    /// Fixed text that is not computed from the length of Seri.
    /// </summary>
    public string BakiyeAltMetni => "son 6 aydaki değişim";

    /// <summary>Oturumda cari kodu yoksa ve yüklenen listede hiç cari yoksa uyarı gösterilir.</summary>
    public bool CariBulunamadiUyarisi =>
        string.IsNullOrWhiteSpace(_auth.CurrentUser?.CariKod) &&
        _cariVm.Cariler.Count == 0 &&
        _cariVm.VeriYuklendi;

    /// <summary>Derlemenin sürümü, "v1.2.3" biçiminde.</summary>
    public string Surum => SurumMetni;

    /// <summary>Sürüm, baştaki "v" olmadan.</summary>
    public string SurumSade => SurumMetni.TrimStart('v');

    /// <summary>Bu sürümün yenilikleri henüz gösterilmediyse pencere açılır.</summary>
    public bool YenilikPenceresiAcilmali { get; }

    /// <summary>Yenilikler bağlantısının görünürlüğü.</summary>
    [ObservableProperty] private bool _yenilikLinkiVar;

    /// <summary>İlk kurulumda mevcut sürümü işaretler.</summary>
    private void IlkKurulumuIsaretle()
    {
        // Acts only when a what's-new entry exists for this build and the store reports a first
        // install. Yukle calls it before computing link visibility, so the mark is already in
        // place.
        if (Services.Yenilikler.Mevcut && _yenilikler.IlkKurulum)
            _yenilikler.IlkKurulumuIsaretle(Services.Yenilikler.SurumKodu);
    }

    /// <summary>Yenilikleri görüldü olarak işaretler ve bağlantı görünürlüğünü günceller.</summary>
    public void YenilikleriGorulduIsaretle()
    {
        // The version is marked as seen first, so the LinkGosterilmeli check below reads the
        // updated state.
        _yenilikler.GorulduOlarakIsaretle(Services.Yenilikler.SurumKodu);
        YenilikLinkiVar = Services.Yenilikler.Mevcut && _yenilikler.LinkGosterilmeli(Services.Yenilikler.SurumKodu);
    }

    /// <summary>Lorrelin kartlarının tümü engelliyse sekme de gizlenir.</summary>
    public bool LorrelinKartlariVar => LorrelinKartlari.Count > 0;

    /// <summary>
    /// Rebuilds the whole screen from the current user. It can be called again, because every list
    /// is replaced rather than appended to.
    /// </summary>
    public void Yukle()
    {
        var user = _auth.CurrentUser;

        // A missing or blank name falls back to the app name. On the other branch the null check
        // has already excluded a null user.
        Baslik = string.IsNullOrWhiteSpace(user?.AdSoyad) ? "ValbeLia" : user!.AdSoyad;
        AltBaslik = user?.CariKod ?? string.Empty;

        // The name goes through UnvanKisalt.Kisalt with a limit of 48 and is uppercased with the
        // Bicimler.Tr culture. A blank name leaves the welcome block hidden through KarsilamaVar.
        AdSoyadBuyuk = string.IsNullOrWhiteSpace(user?.AdSoyad)
            ? string.Empty
            : UnvanKisalt.Kisalt(user!.AdSoyad, 48).ToUpper(Bicimler.Tr);
        Selamlama = GunSelamlamasi();
        // Produces the day number, full month name, year and weekday name in the Bicimler.Tr
        // culture.
        TarihMetni = TrZaman.Bugun.ToString("d MMMM yyyy, dddd", Bicimler.Tr);
        OnPropertyChanged(nameof(KarsilamaVar));

        // With no user or no blocked set, an empty set is used, so every card is kept.
        var engellenen = user?.EngellenenIslemler ?? new HashSet<string>();

        // Logo loading starts only after the replacement, so it walks the final filtered cards.
        Kartlar.ReplaceAll(ModulKartlari().Where(k => !engellenen.Contains(k.Islem.Key())).ToList());
        KartLogolariniYukle();

        // The same three operations as the company cards below but pointing to the customer's own
        // pages, so blocking one operation hides both versions.
        BilgilerimKartlari.ReplaceAll(new[]
        {
            new PortalKart
            {
                Islem = IslemId.FaturaBilgi, Baslik = "Fatura Bilgilerim", GlyphKodu = 0xE8A5,
                RenkKaynagi = "LorrelinBlue", YumusakRenkKaynagi = "LorrelinBlueSoft",
                HedefSayfa = typeof(FaturaBilgilerimPage), Aciklama = "Firmanızın fatura künyesi",
            },
            new PortalKart
            {
                Islem = IslemId.Iban, Baslik = "IBAN Bilgilerim", GlyphKodu = 0xE8C7,
                RenkKaynagi = "LorrelinSlate", YumusakRenkKaynagi = "LorrelinSlateSoft",
                HedefSayfa = typeof(KendiIbanlarimPage), Aciklama = "Kendi banka hesaplarınızı ekleyin ve paylaşın",
            },
            new PortalKart
            {
                Islem = IslemId.Konum, Baslik = "Konumlarım", GlyphKodu = 0xE707,
                RenkKaynagi = "LorrelinAmber", YumusakRenkKaynagi = "LorrelinAmberSoft",
                HedefSayfa = typeof(KendiKonumlarimPage), Aciklama = "Mağaza, depo ve şantiye adresleriniz",
            },
        }.Where(k => !engellenen.Contains(k.Islem.Key())).ToList());

        LorrelinKartlari.ReplaceAll(new List<PortalKart>
        {
            new()
            {
                Islem = IslemId.FaturaBilgi, Baslik = "Fatura Bilgileri", GlyphKodu = 0xE8A5,
                RenkKaynagi = "LorrelinBlue", YumusakRenkKaynagi = "LorrelinBlueSoft",
                HedefSayfa = typeof(FirmaFaturaBilgileriPage), Aciklama = "Faturada kullanılacak firma bilgileri",
            },
            new()
            {
                Islem = IslemId.Iban, Baslik = "IBAN Bilgileri", GlyphKodu = 0xE8C7,
                RenkKaynagi = "LorrelinSlate", YumusakRenkKaynagi = "LorrelinSlateSoft",
                HedefSayfa = typeof(FirmaIbanBilgileriPage), Aciklama = "Banka hesap numaraları ve IBAN'lar",
            },
            new()
            {
                Islem = IslemId.Konum, Baslik = "Konumlarımız", GlyphKodu = 0xE707,
                RenkKaynagi = "LorrelinAmber", YumusakRenkKaynagi = "LorrelinAmberSoft",
                HedefSayfa = typeof(KonumlarPage), Aciklama = "Merkez ofis ve showroom konumları",
            },
        }.Where(k => !engellenen.Contains(k.Islem.Key())).ToList());
        // The Count-based visibility flag is not observed on its own, so it is announced after the
        // list changes.
        OnPropertyChanged(nameof(LorrelinKartlariVar));

        DestekKartlari.ReplaceAll(new List<PortalKart>
            {
                new()
                {
                    // Description and badge are copied from _rozet when the card is built.
                    // DestegiTazele refreshes them later without rebuilding the list.
                    Islem = IslemId.GeriBildirim, Baslik = "Geri Bildirim", GlyphKodu = 0xE939,
                    RenkKaynagi = "LorrelinGreen", YumusakRenkKaynagi = "LorrelinGreenSoft",
                    HedefSayfa = typeof(GeriBildirimPage), Aciklama = _rozet.KartAciklamasi,
                    BildirimMetni = _rozet.RozetVar ? _rozet.RozetMetni : string.Empty,
                },
            }
            .Where(k => !engellenen.Contains(k.Islem.Key())).ToList());
        OnPropertyChanged(nameof(DestekVar));

        // Runs before the link check, so a first install is recorded before LinkGosterilmeli is
        // asked.
        IlkKurulumuIsaretle();
        YenilikLinkiVar = Services.Yenilikler.Mevcut && _yenilikler.LinkGosterilmeli(Services.Yenilikler.SurumKodu);

        // Republishes the balance properties, so the card reflects whatever _cariVm holds at this
        // moment.
        BakiyeyiTazele();
    }

    /// <summary>Rozet yeni bir çağrı yapmadan ViewModel'deki veriden güncellenir.</summary>
    public void DestegiTazele()
    {
        // If the support card was blocked the list is empty, and only the profile tab text is
        // refreshed.
        if (DestekKartlari.Count > 0)
        {
            var kart = DestekKartlari[0];
            kart.Aciklama = _rozet.KartAciklamasi;
            kart.BildirimMetni = _rozet.RozetVar ? _rozet.RozetMetni : string.Empty;
            // The same card instance is mutated and then reinserted, which prompts bound views to
            // read its changed fields again.
            DestekKartlari.ReplaceAll([kart]);
        }
        OnPropertyChanged(nameof(ProfilSekmeMetni));
    }

    /// <summary>"Katalog" kartının rozeti. Önce diskteki kopya, sonra ağ.
    /// Başarısızlık sessizdir: rozet gelmezse kart olduğu gibi kalır.</summary>
    public async Task KatalogRozetiniTazeleAsync(CancellationToken ct = default)
    {
        // Does nothing, not even the disk read, when the Katalog card was filtered out.
        if (KatalogKarti() is null) return;

        var disktekiKopya = _katalogDeposu.ManifestOku();
        // The disk copy is used only when it has entries. A null or empty manifest leaves the
        // badge as it is until the network answers.
        if (disktekiKopya is { Count: > 0 }) RozetiYaz(disktekiKopya);

        try
        {
            var kataloglar = await _katalogServisi.GetKataloglarAsync(ct);
            // A cancellation after the fetch throws here, before the manifest is written, so the
            // disk copy stays. The empty catch swallows this and every other failure, leaving the
            // badge at its disk value.
            ct.ThrowIfCancellationRequested();
            _katalogDeposu.ManifestYaz(kataloglar);
            RozetiYaz(kataloglar);
        }
        catch { }
    }

    /// <summary>
    /// Returns null when the user is blocked from the catalog operation.
    /// </summary>
    private PortalKart? KatalogKarti() => Kartlar.FirstOrDefault(k => k.Islem == IslemId.Katalog);

    private void RozetiYaz(IReadOnlyList<Katalog> kataloglar)
    {
        var kart = KatalogKarti();
        if (kart is null) return;
        // With 3 new catalogs the text is "3". With zero it is an empty string, which clears the
        // badge.
        var yeni = Services.KatalogYeniIsaret.BildirimSayisi(_ayarlar, kataloglar);
        var metin = yeni > 0 ? yeni.ToString(Bicimler.Tr) : string.Empty;
        // An unchanged text returns early, so when the disk pass and the network pass give the
        // same count, the list is rebuilt only once.
        if (kart.BildirimMetni == metin) return;
        kart.BildirimMetni = metin;
        // The list is replaced with a snapshot of its own items so that views redraw the mutated
        // card.
        Kartlar.ReplaceAll(Kartlar.ToArray());
    }

    /// <summary>Bakiye özetine bağlı özellikleri yeniden yayınlar.</summary>
    public void BakiyeyiTazele()
    {
        // Each balance property is computed from _cariVm and raises nothing by itself. Callers
        // invoke this after the summary changes, and Yukle calls it at its end.
        OnPropertyChanged(nameof(BakiyeKartiVar));
        OnPropertyChanged(nameof(BakiyeTutar));
        OnPropertyChanged(nameof(BakiyeEtiket));
        OnPropertyChanged(nameof(BakiyeDurum));
        OnPropertyChanged(nameof(BakiyeSerisi));
        OnPropertyChanged(nameof(SparklineVar));
        OnPropertyChanged(nameof(BakiyeSifiriKesiyor));
        OnPropertyChanged(nameof(CariBulunamadiUyarisi));
    }

    /// <summary>Banka logosu yolları <c>logo_banka/*.png</c> biçiminde.</summary>
    private static string[] BankaLogolari(params string[] kodlar)
    {
        var yollar = new string[kodlar.Length];
        // For example, "qnb" becomes "logo_banka/qnb.png".
        for (int i = 0; i < kodlar.Length; i++) yollar[i] = "logo_banka/" + kodlar[i] + ".png";
        return yollar;
    }

    /// <summary>
    /// Starts one unawaited load per card that has logo paths. A card that already holds logos is
    /// skipped, so its logos are not added twice.
    /// </summary>
    private void KartLogolariniYukle()
    {
        foreach (var kart in Kartlar)
            if (kart.LogoYollari is { Count: > 0 } yollar && kart.Logolar.Count == 0)
                _ = KartLogolariniEkleAsync(kart, yollar);
    }

    /// <summary>
    /// Loads the logos one after another, keeping the path order. Null results are skipped. Because
    /// the caller discards the task, an exception here goes unobserved.
    /// </summary>
    private async Task KartLogolariniEkleAsync(PortalKart kart, IReadOnlyList<string> yollar)
    {
        foreach (var yol in yollar)
        {
            ImageSource? logo = await _logolar.BankaLogosuAsync(yol, true);
            if (logo is not null) kart.Logolar.Add(logo);
        }
    }

    /// <summary>
    /// Builds a fresh list on each call. CariAciklamasi runs at build time, so the Cari card text
    /// reflects _cariVm as of that Yukle.
    /// </summary>
    private List<PortalKart> ModulKartlari() => new()
    {
        new PortalKart
        {
            Islem = IslemId.Cari, Baslik = "Cari Hesaplarım", GlyphKodu = 0xE8A5,
            RenkKaynagi = "LorrelinBlue", YumusakRenkKaynagi = "LorrelinBlueSoft",
            HedefSayfa = typeof(CariHesaplarPage), Aciklama = CariAciklamasi(),
        },
        new PortalKart
        {
            Islem = IslemId.Siparis, Baslik = "Sipariş Ver", GlyphKodu = 0xE7BF,
            RenkKaynagi = "LorrelinBlue", YumusakRenkKaynagi = "LorrelinBlueSoft",
            HedefSayfa = typeof(SiparisVerPage), Aciklama = "Sipariş oluştur, tekliflerini gör",
        },
        new PortalKart
        {
            Islem = IslemId.StokHareket, Baslik = "Ürün Hareketlerim", GlyphKodu = 0xE7B8,
            RenkKaynagi = "LorrelinAmber", YumusakRenkKaynagi = "LorrelinAmberSoft",
            HedefSayfa = typeof(UrunHareketlerimPage), Aciklama = "Geçmiş alımların ve fiyatların",
        },
        new PortalKart
        {
            Islem = IslemId.BekleyenSiparis, Baslik = "Bekleyen Siparişlerim", GlyphKodu = 0xE916,
            RenkKaynagi = "LorrelinAmber", YumusakRenkKaynagi = "LorrelinAmberSoft",
            HedefSayfa = typeof(BekleyenSiparislerPage), Aciklama = "Teslim edilmeyi bekleyen kalemler",
        },
        new PortalKart
        {
            Islem = IslemId.BekleyenIrsaliye, Baslik = "İrsaliyelerim", GlyphKodu = 0xE8A5,
            RenkKaynagi = "LorrelinSlate", YumusakRenkKaynagi = "LorrelinSlateSoft",
            Aciklama = "Yakında",
        },
        new PortalKart
        {
            Islem = IslemId.KartTahsilat, Baslik = "Kart ile Ödeme", GlyphKodu = 0xE8C7,
            RenkKaynagi = "LorrelinGreen", YumusakRenkKaynagi = "LorrelinGreenSoft",
            HedefSayfa = typeof(KartOdemePage), Aciklama = "Kredi kartıyla borç öde",
            LogoYollari = BankaLogolari("qnb", "ziraat", "akbank"),
        },
        new PortalKart
        {
            Islem = IslemId.Katalog, Baslik = "Katalog", GlyphKodu = 0xE8F1,
            RenkKaynagi = "LorrelinGreen", YumusakRenkKaynagi = "LorrelinGreenSoft",
            HedefSayfa = typeof(KatalogPage), Aciklama = "Ürün katalogları",
        },
        new PortalKart
        {
            Islem = IslemId.Valormatik, Baslik = "Valörmatik", GlyphKodu = 0xE787,
            RenkKaynagi = "LorrelinAmber", YumusakRenkKaynagi = "LorrelinAmberSoft",
            HedefSayfa = typeof(ValormatikPage), Aciklama = "Ortalama vade hesapla",
        },
        new PortalKart
        {
            Islem = IslemId.Iskonto, Baslik = "İskonto Hesaplama", GlyphKodu = 0xE8EF,
            RenkKaynagi = "LorrelinSlate", YumusakRenkKaynagi = "LorrelinSlateSoft",
            HedefSayfa = typeof(IskontoPage), Aciklama = "Net tutar ve kâr hesapla",
        },
    };

    /// <summary>
    /// Checks loading first, then a 403 code, then the account count. One account shows its code,
    /// four show "4 hesap", and zero shows the default text, or "Yüklenemedi" when an error message
    /// is set.
    /// </summary>
    private string CariAciklamasi()
    {
        if (_cariVm.IsLoading) return "Yükleniyor…";
        if (_cariVm.HataKodu == 403) return "Yakında"; // Yetki yoksa başka metin anlamsız
        return _cariVm.Cariler.Count switch
        {
            1 => _cariVm.Cariler[0].Kod,
            > 1 => $"{_cariVm.Cariler.Count} hesap",
            _ => _cariVm.ErrorMessage is null ? "Hesap özeti ve ekstre" : "Yüklenemedi",
        };
    }

    /// <summary>
    /// Reads the hour from TrZaman.Simdi. Hours 5–11, 12–17 and 18–22 get their own greetings; 23
    /// and 0–4 fall through to the night greeting.
    /// </summary>
    private static string GunSelamlamasi() => TrZaman.Simdi.Hour switch
    {
        >= 5 and <= 11 => "Günaydın,",
        >= 12 and <= 17 => "İyi günler,",
        >= 18 and <= 22 => "İyi akşamlar,",
        _ => "İyi geceler,",
    };
}
