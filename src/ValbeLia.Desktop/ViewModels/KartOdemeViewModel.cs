/*
 * Drives the virtual POS card-payment form. Each input's change hook first normalises its own
 * text. Once the text is stable, the hook re-validates, rebuilds instalment rows, raises change
 * notifications for the derived summary properties and refreshes logos. Typing a card number
 * starts a cancellable BIN lookup through IPosService, and its result chooses the instalment
 * acquirer, the instalment ceiling and the bank logo. The acquirer list comes from
 * GetBankalarAsync and is loaded through LoadAsync, which reuses a non-empty list unless forced.
 * Payment accounts are re-derived from CariHesaplarViewModel.Cariler, whose changes are subscribed
 * to on the first load. Baslat validates the form, places the full request in IKartOdemeGecici and
 * exposes only the acquirer id and amount through Hazir3dIstek.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
#pragma warning disable MVVMTK0045

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Sanal POS kart ödeme ekranı — formu doldurunca ÖDE butonu aktifleşir; kartın bankası taksite izin
/// veriyorsa taksit seçenekleri ortaya çıkar (tek çekim varsayılandır). Kart numarası, <c>/pos/bin</c>
/// sorgusu ile canlı olarak tanınmaya çalışılır — banka logosu ve kart taksit tavanı buna bağlıdır.
/// </summary>
public sealed partial class KartOdemeViewModel : ObservableObject
{
    /// <summary>
    /// Inclusive upper bound for the amount. FormGecerli rejects anything above it, and Baslat
    /// reports it with its own message.
    /// </summary>
    private const decimal TutarUstSinir = 1_000_000m;

    private readonly IPosService _pos;
    private readonly IKartOdemeGecici _gecici;
    private readonly IAuthService _auth;
    private readonly CariHesaplarViewModel _cariVm;
    /// <summary>Kart ve banka logolarının indirilip önbelleklendiği yer — View bunlardan birine bağlanır.</summary>
    private readonly LogoDeposu _logolar;

    /// <summary>
    /// Token source of the BIN lookup in flight. Every new lookup cancels and replaces it, so only
    /// the answer for the latest card number is applied.
    /// </summary>
    private CancellationTokenSource? _binCts;
    /// <summary>
    /// Acquirers from the last GetBankalarAsync call. YukleAsync treats a non-empty list as cached;
    /// an empty list after loading means no active POS.
    /// </summary>
    private IReadOnlyList<PosBanka> _bankalar = [];
    /// <summary>
    /// Payment accounts built by CarileriGuncelle. OdemeCarisi and all the account, step-number and
    /// summary properties read this list.
    /// </summary>
    private IReadOnlyList<ValbeLia.Core.Models.HesapSatiri> _odemeCarileri = [];

    /// <summary>
    /// Ensures CariAkisinaBaglan attaches the CollectionChanged handler only once.
    /// </summary>
    private bool _cariAkisiBagli;

    /// <summary>
    /// Last requested logo keys. LogolariTazele starts a download only when a key changes, and the
    /// async setters compare against these to drop results that arrive after a newer key.
    /// </summary>
    private string? _sonSemaAnahtar;
    private string? _sonBankaLogoYolu;
    private string? _sonAcquirerLogoYolu;

    [ObservableProperty]
    private string _tutar = string.Empty;

    [ObservableProperty]
    private string _kartSahibi = string.Empty;

    [ObservableProperty]
    private string _kartNo = string.Empty;

    [ObservableProperty]
    private string _skt = string.Empty;

    [ObservableProperty]
    private string _cvv = string.Empty;

    /// <summary>
    /// Instalment count, where 1 means single payment. TaksitSec, TaksitleriTazele and the BIN
    /// lookup clamp it into 1..MaxTaksit.
    /// </summary>
    [ObservableProperty]
    private int _taksit = 1;

    [ObservableProperty]
    private bool _aktifPosYok;

    /// <summary>
    /// Null until a number has been checked; FormuTemizle resets it to null. Only true counts as
    /// valid in FormGecerli and Baslat.
    /// </summary>
    [ObservableProperty]
    private bool? _kartNoLuhnGecerli;

    /// <summary>
    /// Stays null below 8 digits or when the lookup fails. It drives TaksitAcquirer, MaxTaksit, the
    /// bank logo and the "(Tek Çekim)" suffix.
    /// </summary>
    [ObservableProperty]
    private PosBinSonuc? _binSonuc;

    /// <summary>
    /// The *Hatali flags are set by Baslat and AtlananUstAlanlariIsaretle and cleared by the
    /// matching field's change hook.
    /// </summary>
    [ObservableProperty]
    private bool _tutarHatali;

    [ObservableProperty]
    private bool _kartNoHatali;

    [ObservableProperty]
    private bool _sktHatali;

    [ObservableProperty]
    private bool _cvvHatali;

    [ObservableProperty]
    private bool _kartSahibiHatali;

    [ObservableProperty]
    private string? _seciliOdemeCariKod;

    /// <summary>
    /// True while the amount was written from the account's debt. While it is set, switching
    /// accounts rewrites the amount; a manual edit clears it in OnTutarChanged.
    /// </summary>
    [ObservableProperty]
    private bool _tutarTumBakiyeden;

    /// <summary>
    /// Set by Baslat after the request is stored. It carries only the acquirer id and amount; the
    /// card details stay in _gecici.
    /// </summary>
    [ObservableProperty]
    private KartOdeme3dArg? _hazir3dIstek;

    public KartOdemeViewModel(IPosService pos, IKartOdemeGecici gecici, IAuthService auth, CariHesaplarViewModel cariVm, LogoDeposu logolar)
    {
        _pos = pos;
        _gecici = gecici;
        _auth = auth;
        _cariVm = cariVm;
        _logolar = logolar;
    }

    // --- Formun kendisi ---------------------------------------------------------------------------

    public BulkObservableCollection<TaksitSatir> TaksitSecenekleri { get; } = [];

    /// <summary>
    /// Rebuilt as a whole by HesaplariTazele, with the selected account's row marked.
    /// </summary>
    public BulkObservableCollection<OdemeHesabiSatir> OdemeHesaplari { get; } = [];

    /// <summary>
    /// Ödemenin işleneceği cari — seçili kod listede yoksa ve tek bir ödeme hesabı varsa o hesap.
    /// </summary>
    private ValbeLia.Core.Models.HesapSatiri? OdemeCarisi =>
        _odemeCarileri.FirstOrDefault(c => c.OdemeKodu == SeciliOdemeCariKod) ??
        (_odemeCarileri.Count == 1 ? _odemeCarileri[0] : null);

    /// <summary>
    /// Controls the account step. It also shifts the step numbers of the later steps.
    /// </summary>
    public bool OdemeHesabiKartiVar => _odemeCarileri.Count > 0;

    /// <summary>Birden fazla ödeme hesabı olduğunda hesap seçimi gösterilir; tek hesapta ödeme o hesaba yapılır.</summary>
    public bool HesapSecilebilir => _odemeCarileri.Count > 1;

    /// <summary>
    /// Also true with a single account and no selection, because OdemeCarisi falls back to that
    /// only account.
    /// </summary>
    public bool HesapSecili => OdemeCarisi is not null;

    /// <summary>Seçili ödeme hesabı — seçim yoksa "Hesap seçin" gösterilir.</summary>
    public string OdemeCariKod => OdemeCarisi?.Baslik ?? "Hesap seçin";

    public string OdemeCariUnvan => OdemeCarisi?.AltBaslik ?? string.Empty;

    /// <summary>
    /// Seçili ödeme hesabının ekranda gösterilen tutarı (<see cref="ValbeLia.Core.Models.HesapSatiri.GosterilenTutar"/>).
    /// </summary>
    public string OdemeCariBakiye => OdemeCarisi is { } c ? Bicim.Tl(c.GosterilenTutar) : string.Empty;

    public string OdemeCariDurumMetni => OdemeCarisi?.Durum.Aciklama() ?? string.Empty;

    public BakiyeDurumu OdemeCariDurum => OdemeCarisi?.Durum ?? BakiyeDurumu.Sifir;

    /// <summary>Seçim gizliyken (tek cari var) başlık metni yine de hesabı anlatsın diye.</summary>
    public string OdemeHesabiSeciciUnvan => _odemeCarileri.Count > 0 ? _odemeCarileri[0].AltBaslik : string.Empty;

    /// <summary>Seçili cari'nin ödenebilecek (borç) bakiyesi — "tüm bakiye" kısayolu ve tutarın üstündeki ipucu.</summary>
    public decimal? AktarilabilirBorc => OdemeCarisi is { } c && c.Bakiye > 0m ? c.Bakiye : null;

    /// <summary>"Tüm bakiye" kısayolu yalnız ödenecek bir borç varken gösterilir.</summary>
    public bool TumBakiyeVar => AktarilabilirBorc is not null;

    /// <summary>Ekranda yazılı tutar — <see cref="Tutar"/> metninden türetilir.</summary>
    public decimal? TutarSayisal => TutarGiris.Ayristir(Tutar);

    /// <summary>
    /// Digits of the card number as returned by Temiz. This feeds schema detection and the payment
    /// request.
    /// </summary>
    public string KartNoHam => ValbeLia.Core.Util.KartNo.Temiz(KartNo);
    public string SktRakam => SonKullanma.Rakamlar(Skt);

    /// <summary>Tek çekim için acquirer — tek çekim varsayılanı işaretli olan, yoksa ilki.</summary>
    private PosBanka? TekCekimAcquirer =>
        _bankalar.FirstOrDefault(b => b.TekCekimVarsayilan) ?? _bankalar.FirstOrDefault();

    /// <summary>
    /// Taksitli işlemi yapacak acquirer — BIN sorgusu karta bir banka bildirdiyse ve o banka kayıtlıysa o;
    /// eşleşme yoksa tek çekim acquirer'ı.
    /// </summary>
    private PosBanka? TaksitAcquirer
    {
        get
        {
            // BIN bank code. When it is null or empty, no matching is tried and the single-payment
            // acquirer is used.
            var kod = BinSonuc?.BankaKod;
            // Bank codes are compared case-insensitively against the registered acquirers.
            PosBanka? eslesen = kod is { Length: > 0 }
                ? _bankalar.FirstOrDefault(b => string.Equals(b.BankaKodu, kod, StringComparison.OrdinalIgnoreCase))
                : null;
            return eslesen ?? TekCekimAcquirer;
        }
    }

    /// <summary>Seçili taksit sayısına göre ödemenin geçeceği acquirer.</summary>
    public PosBanka? EfektifAcquirer => Taksit > 1 ? TaksitAcquirer : TekCekimAcquirer;

    public bool TaksitYapilabilir => BinSonuc?.TaksitYapilabilir ?? false;

    /// <summary>Maksimum taksit tavanı: taksit acquirer'ı ile kartın taksite uygunluğundan türetilir.</summary>
    public int MaxTaksit => PosTaksit.EtkinTavan(TaksitAcquirer, TaksitYapilabilir);

    public string? TaksitNotu => PosTaksit.Not(TaksitAcquirer, TaksitYapilabilir);

    public bool TaksitKapaliNotuVar => TaksitYapilabilir && MaxTaksit <= 1 && TaksitNotu is not null;

    public bool TaksitSecenekVar => TaksitYapilabilir && MaxTaksit > 1;

    public bool FormGecerli
    {
        get
        {
            decimal? tutar = TutarSayisal;
            // Example: 1.000.000,00 passes, 1.000.000,01 and 0 fail. The expiry needs exactly four
            // digits and the CVV three or four.
            bool kartTamam = tutar is > 0m and <= TutarUstSinir
                             && KartNoLuhnGecerli == true && SktRakam.Length == 4
                             && Cvv.Length is 3 or 4;
            // An explicit account choice is required only when there are two or more accounts to
            // choose from.
            bool cariTamam = !HesapSecilebilir || OdemeCarisi is not null;
            return kartTamam && EfektifAcquirer is not null && cariTamam;
        }
    }

    /// <summary>"Öde" düğmesi — geçerli bir tutar varsa "1.875,00 TL Öde" gibi ne ödeneceğini de söyler;
    /// kart tanındığı hâlde taksit seçeneği yoksa tek çekim olduğunu belirtir.</summary>
    public string OdeButonMetni
    {
        get
        {
            decimal? odeTutar = TutarSayisal;
            string temel = odeTutar is > 0m
                ? $"{Bicim.Tl(odeTutar.Value)} Öde"
                : "Öde";
            // The "(Tek Çekim)" suffix appears only once a BIN result exists and offers no
            // instalments; before any lookup the plain text is shown.
            return BinSonuc is null || TaksitSecenekVar ? temel : temel + " (Tek Çekim)";
        }
    }

    /// <summary>
    /// Empty once the card is expired or before two expiry digits are typed.
    /// </summary>
    public string SktIpucu => SktGecmisMi || SktRakam.Length < 2 ? string.Empty : SonKullanma.UstSinirMetni(null);

    /// <summary>Tespit edilen kart şeması — BIN sonucunda tanınan bir şema yoksa kart numarasından bakılır.</summary>
    public string KartSema
    {
        get
        {
            // A brand from the BIN result is used only if it is one of the four recognised names
            // after trimming and upper-casing. Otherwise the schema is detected locally from the
            // digits, or the property is empty.
            string? birlik = BinSonuc?.Marka;
            string? ham = birlik?.Trim().ToUpperInvariant();
            if (ham is "VISA" or "MASTERCARD" or "TROY" or "AMEX")
            { return ham; }
            return ValbeLia.Core.Util.KartNo.SemaTespit(KartNoHam) ?? string.Empty;
        }
    }

    public string BinBilgi
    {
        get
        {
            // Recognised card: bank name plus " · type" when a type is known. Below 8 digits no
            // lookup is made, so nothing is shown; from 8 digits without recognition, the
            // single-payment warning is shown.
            if (BinSonuc?.Taninan ?? false)
            {
                return BinSonuc.BankaAd + (string.IsNullOrEmpty(BinSonuc.KartTipi) ? string.Empty : " · " + BinSonuc.KartTipi);
            }
            return KartNoHam.Length < 8 ? string.Empty : "Banka tanınmadı — yalnız tek çekim.";
        }
    }

    public string AdimHesapNo => "1";

    /// <summary>
    /// With an account step the numbers run 1–4; without it amount, card and instalment become
    /// steps 1–3.
    /// </summary>
    public string AdimTutarNo => OdemeHesabiKartiVar ? "2" : "1";

    public string AdimKartNo => OdemeHesabiKartiVar ? "3" : "2";

    public string AdimTaksitNo => OdemeHesabiKartiVar ? "4" : "3";

    /// <summary>Hangi adım tamam (özetteki yeşil işaret için).</summary>
    public bool HesapAdimiTamam => !HesapSecilebilir || HesapSecili;

    public bool TutarGecerli => TutarSayisal is > 0m;

    public bool KartBilgisiTamam => KartNoLuhnGecerli == true && SktRakam.Length == 4 && Cvv.Length is 3 or 4;

    public string OzetHesapText => HesapSecili ? OdemeCariKod : "—";

    public string OzetTutarText => TutarSayisal is > 0m ? Bicim.Tl(TutarSayisal!.Value) : "—";

    public string OzetTaksitText
    {
        get
        {
            // Clamped so the summary never exceeds the current ceiling even before Taksit itself
            // is clamped. Example: Taksit 6 with MaxTaksit 3 shows "3 Taksit".
            int taksit = Math.Clamp(Taksit, 1, Math.Max(MaxTaksit, 1));
            return taksit > 1 ? $"{taksit} Taksit" : "Tek Çekim";
        }
    }

    public string OzetAcquirerText => EfektifAcquirer?.BankaAdi ?? string.Empty;

    public string OzetAylikText
    {
        get
        {
            // Same clamp as OzetTaksitText. Example: 1.200,00 over 3 instalments gives a monthly
            // amount of 400,00; single payment or no amount gives empty text.
            int taksit = Math.Clamp(Taksit, 1, Math.Max(MaxTaksit, 1));
            if (taksit <= 1 || TutarSayisal is not > 0m)
            {
                return string.Empty;
            }
            return $"Aylık {Bicim.Tl(TutarSayisal.Value / taksit)}";
        }
    }

    /// <summary>
    /// These properties use SetProperty on the backing field, so PropertyChanged fires only when
    /// the value actually changes.
    /// </summary>
    public bool AcquirerYukleniyor
    {
        get;
        set => SetProperty(ref field, value);
    }

    public string? HataMesaji
    {
        get;
        set => SetProperty(ref field, value);
    }

    /// <summary>Son <c>GET /pos/banks</c> isteğinin HTTP durum kodu (bkz. <see cref="ApiHata.Kod"/>).</summary>
    public int? HataKodu
    {
        get;
        set => SetProperty(ref field, value);
    }

    public string? BilgiMesaji
    {
        get;
        set => SetProperty(ref field, value);
    }

    /// <summary>Son kullanma tarihi geçmiş.</summary>
    public bool SktGecmisMi
    {
        get;
        set => SetProperty(ref field, value);
    }

    public ImageSource? BankaLogo
    {
        get;
        set
        {
            // OzetBankaText depends on whether a bank logo exists, so it must be re-notified here.
            if (SetProperty(ref field, value))
            {
                OnPropertyChanged(nameof(OzetBankaText));
            }
        }
    }

    public ImageSource? SemaLogo
    {
        get;
        set => SetProperty(ref field, value);
    }

    public ImageSource? AcquirerLogo
    {
        get;
        set => SetProperty(ref field, value);
    }

    /// <summary>
    /// The bank name appears as text only for a recognised card that has no logo yet, or whose logo
    /// failed to load.
    /// </summary>
    public string OzetBankaText => BankaLogo is not null || !(BinSonuc?.Taninan ?? false)
        ? string.Empty : BinSonuc.BankaAd ?? string.Empty;

    /// <summary>
    /// Runs on every summary refresh. For schema, bank and acquirer, a changed key clears the
    /// current image at once and starts a fire-and-forget load. An empty or whitespace key leaves
    /// the image cleared.
    /// </summary>
    private void LogolariTazele()
    {
        string sema = KartSema;

        if (_sonSemaAnahtar != sema)
        {
            _sonSemaAnahtar = sema;
            SemaLogo = null;
            if (sema.Length > 0)
            {
                _ = SemaLogoAtaAsync(sema);
            }
        }

        string? bankaLogoKaynak = BinSonuc?.LogoUrl;
        if (_sonBankaLogoYolu != bankaLogoKaynak)
        {
            _sonBankaLogoYolu = bankaLogoKaynak;
            BankaLogo = null;
            if (!string.IsNullOrWhiteSpace(bankaLogoKaynak))
            {
                _ = BankaLogoAtaAsync(bankaLogoKaynak);
            }
        }

        string? acquirerLogoKaynak = EfektifAcquirer?.LogoUrl;
        if (_sonAcquirerLogoYolu != acquirerLogoKaynak)
        {
            _sonAcquirerLogoYolu = acquirerLogoKaynak;
            AcquirerLogo = null;
            if (!string.IsNullOrWhiteSpace(acquirerLogoKaynak))
            {
                _ = AcquirerLogoAtaAsync(acquirerLogoKaynak);
            }
        }
    }

    private async Task SemaLogoAtaAsync(string sema)
    {
        ImageSource? kaynak = await _logolar.SemaLogosuAsync(sema);
        if (_sonSemaAnahtar == sema) // çözülene kadar daha yenisi gelmediyse
        {
            SemaLogo = kaynak;
        }
    }

    private async Task BankaLogoAtaAsync(string yol)
    {
        ImageSource? kaynak = await _logolar.BankaLogosuAsync(yol, true);
        // Same staleness guard as the schema logo: a newer URL wins over a slower earlier
        // download.
        if (_sonBankaLogoYolu == yol)
        {
            BankaLogo = kaynak;
        }
    }

    private async Task AcquirerLogoAtaAsync(string yol)
    {
        ImageSource? kaynak = await _logolar.BankaLogosuAsync(yol, true);
        // Same staleness guard for the acquirer logo, whose key follows EfektifAcquirer and so
        // changes with the instalment choice.
        if (_sonAcquirerLogoYolu == yol)
        {
            AcquirerLogo = kaynak;
        }
    }

    /// <summary>
    /// Called at the end of most change hooks, so logos and every summary/step property stay in
    /// step with the form.
    /// </summary>
    private void OzetiTazele()
    {
        LogolariTazele();
        Bildir(nameof(HesapAdimiTamam), nameof(TutarGecerli), nameof(KartBilgisiTamam),
            nameof(OzetHesapText), nameof(OzetTutarText), nameof(OzetTaksitText), nameof(OzetAcquirerText),
            nameof(OzetBankaText), nameof(OzetAylikText), nameof(KartSema), nameof(BinBilgi));
    }

    // --- Kartın kendisi --------------------------------------------------------------------------

    /// <summary>AAYY biçimindeki son kullanma tarihi bu aydan önceyse true.</summary>
    private static bool SktGecmis(string skt)
    {
        // Malformed input counts as not expired, so format problems are reported by the length
        // checks instead of this flag.
        if (skt.Length != 4)
        {
            return false;
        }
        if (!int.TryParse(skt.AsSpan(0, 2), out int ay) || ay is < 1 or > 12)
        {
            return false;
        }
        if (!int.TryParse(skt.AsSpan(2, 2), out int yil2))
        {
            return false;
        }
        var (buYil, buAy) = SonKullanma.BuAy();
        // A two-digit year is read as 20YY. The card stays valid through its own month, because
        // only earlier months count as past.
        int yil = 2000 + yil2;
        return yil < buYil || (yil == buYil && ay < buAy);
    }

    /// <summary>
    /// Finds the last non-empty field in form order: account, amount, holder, number, expiry, CVV.
    /// Fields before it that are still invalid get flagged. Example: with CVV typed and the holder
    /// empty, KartSahibiHatali becomes true; the field being typed is never flagged, because its
    /// index is not below sonDolu.
    /// </summary>
    private void AtlananUstAlanlariIsaretle()
    {
        bool[] alanDolu = [HesapSecilebilir && OdemeCarisi is not null, TutarSayisal is > 0m, KartSahibi.Trim().Length > 0,
            ValbeLia.Core.Util.KartNo.Temiz(KartNo).Length > 0, SktRakam.Length > 0, Cvv.Length > 0];
        int sonDolu = -1;
        for (var i = 0; i < alanDolu.Length; i++)
        {
            if (alanDolu[i])
            {
                sonDolu = i;
            }
        }
        // Nothing filled yet, so nothing is flagged.
        if (sonDolu < 0)
        {
            return;
        }
        bool[] alanHatali = [HesapSecilebilir && OdemeCarisi is null, TutarSayisal is not > 0m, KartSahibi.Trim().Length == 0,
            KartNoLuhnGecerli != true, SktRakam.Length != 4, Cvv.Length is not (3 or 4)];
        if (alanHatali[1] && sonDolu > 1) { TutarHatali = true; } // yalnız dolu bir alanın öncesinde boş kalan alan işaretlenir
        if (alanHatali[2] && sonDolu > 2) { KartSahibiHatali = true; }
        if (alanHatali[3] && sonDolu > 3) { KartNoHatali = true; }
        if (alanHatali[4] && sonDolu > 4) { SktHatali = true; }
    }

    /// <summary>
    /// Kart numarası en az 8 haneyse BIN sorgusunu yapar; yeni bir çağrı öncekini iptal eder.
    /// </summary>
    private async Task BinSorgulaAsync(string kartNo)
    {
        // The previous lookup is cancelled before the length check, so shortening the number also
        // aborts a pending lookup.
        _binCts?.Cancel();
        _binCts?.Dispose();
        string temiz = ValbeLia.Core.Util.KartNo.Temiz(kartNo);
        // Too short for a BIN lookup: drop any earlier result and fall back to single payment.
        if (temiz.Length < 8)
        {
            _binCts = null;
            BinSonuc = null;
            Taksit = 1;
            return;
        }
        // Kept in a local so the checks below test this call's token even after _binCts has been
        // replaced.
        CancellationTokenSource cts = new();
        _binCts = cts;
        try
        {
            PosBinSonuc sonuc = await _pos.GetBinAsync(temiz, cts.Token);
            // The service may still return after cancellation. This check stops a superseded
            // answer from overwriting a newer one.
            if (cts.IsCancellationRequested)
            {
                return;
            }
            BinSonuc = sonuc;
            // Assigning BinSonuc already ran OnBinSonucChanged. This clamp then fits Taksit into
            // the new ceiling, e.g. 6 becomes 3.
            Taksit = Math.Clamp(Taksit, 1, Math.Max(MaxTaksit, 1));
        }
        catch (OperationCanceledException)
        {
            // daha yeni bir çağrı yerini aldı; bu sonuç artık geçersiz
        }
        catch
        {
            // A failure of a lookup that has already been superseded is ignored, like a
            // cancellation.
            if (cts.IsCancellationRequested)
            {
                return;
            }
            // Tanıyamamak bir uyarı, formu durdurulacak bir hata değil.
            BinSonuc = null;
            Taksit = 1;
        }
    }

    /// <summary>
    /// Clears the rows when instalments aren't offered or the amount isn't positive. Otherwise it
    /// clamps Taksit and builds rows 1..MaxTaksit for the same amount, marking the current one.
    /// Example: MaxTaksit 6 gives six rows.
    /// </summary>
    private void TaksitleriTazele()
    {
        decimal tutar = TutarSayisal ?? 0m;
        if (!TaksitSecenekVar || tutar <= 0m)
        {
            TaksitSecenekleri.ReplaceAll([]);
            return;
        }
        // Assigning Taksit runs OnTaksitChanged, which may switch the effective acquirer.
        if (Taksit > MaxTaksit)
        {
            Taksit = MaxTaksit;
        }

        if (Taksit < 1)
        {
            Taksit = 1;
        }

        TaksitSecenekleri.ReplaceAll(Enumerable.Range(1, MaxTaksit)
            .Select(n => new TaksitSatir(n, tutar, n == Taksit))
            .ToList());
    }

    /// <summary>Bir taksit sayısını seçer — hangi düğme bunu çağırıyor olursa olsun aynı kural.</summary>
    public void TaksitSec(int adet)
    {
        // Example: 9 with MaxTaksit 6 gives 6; a ceiling of 0 or 1 gives 1. Existing rows are
        // re-marked in place rather than rebuilt.
        int yeni = Math.Clamp(adet, 1, Math.Max(MaxTaksit, 1));
        Taksit = yeni;
        foreach (TaksitSatir satir in TaksitSecenekleri)
        {
            satir.Secili = satir.Adet == yeni;
        }
    }

    /// <summary>
    /// Uses the cached acquirer list when one exists; only the account list is refreshed then.
    /// </summary>
    [RelayCommand]
    private Task LoadAsync(CancellationToken ct = default) => YukleAsync(zorla: false, ct);

    /// <summary>
    /// Taksit tavanı nedeniyle reddedilen ödemeden sonra taksit seçimini yeni tavanın içine çeker,
    /// kullanıcıya gerekçeyi yazar ve bankaları zorla yeniden yükler.
    /// </summary>
    public async Task TavanReddiAlindiAsync(int etkinTavan, CancellationToken ct = default)
    {
        // A ceiling of zero or below is treated as 1, which selects the "no instalments" message.
        int sinir = Math.Max(etkinTavan, 1);
        Taksit = Math.Clamp(Taksit, 1, sinir);
        BilgiMesaji = sinir <= 1
            ? "Taksit seçenekleriniz güncellendi: bu hesap için şu an taksitli işlem yapılamıyor."
            : $"Taksit seçenekleriniz güncellendi: en fazla {sinir} taksit yapabilirsiniz.";
        // The forced reload bypasses the cache so the updated ceilings arrive with the acquirer
        // list.
        await YukleAsync(zorla: true, ct);
    }

    /// <summary>Bilgi mesajı gösterildikten sonra temizlenir.</summary>
    public void BilgiTuketildi() => BilgiMesaji = null;

    private async Task YukleAsync(bool zorla, CancellationToken ct)
    {
        // Subscribes before anything else so the account list follows CariHesaplarViewModel even
        // when loading fails.
        CariAkisinaBaglan();
        if (!zorla && _bankalar.Count > 0)
        {
            CarileriGuncelle();
            return;
        }
        // Clears earlier error and "no POS" state so a retry starts clean.
        AcquirerYukleniyor = true;
        HataMesaji = null;
        HataKodu = null;
        AktifPosYok = false;
        try
        {
            _bankalar = await _pos.GetBankalarAsync(ct);
            // An empty list is a normal answer shown as "no active POS", not an error.
            AktifPosYok = _bankalar.Count == 0;
            TaksitleriTazele();
            // Everything derived from the acquirer list is re-notified after the list is swapped.
            Bildir(nameof(EfektifAcquirer), nameof(FormGecerli), nameof(MaxTaksit), nameof(TaksitSecenekVar), nameof(TaksitNotu), nameof(TaksitKapaliNotuVar));
            OzetiTazele();
        }
        catch (OperationCanceledException)
        {
            // sayfa çıktı; bu sonucu kimseye göstermeye gerek yok
        }
        catch (Exception ex)
        {
            HataKodu = (int?)ApiHata.Kod(ex);
            HataMesaji = ApiHata.Mesaj(ex);
        }
        finally
        {
            AcquirerYukleniyor = false;
            // Runs after success, cancellation and failure alike, so the account list is always
            // rebuilt.
            CarileriGuncelle();
        }
    }

    /// <summary>Cari akışı ilk kullanıldığında bir kez abone ol.</summary>
    private void CariAkisinaBaglan()
    {
        if (_cariAkisiBagli)
        {
            return;
        }
        _cariAkisiBagli = true;
        // Any change in the shared account collection re-derives the payment accounts.
        _cariVm.Cariler.CollectionChanged += (_, _) => CarileriGuncelle();
    }

    private void CarileriGuncelle()
    {
        // Non-group rows whose payment code starts with "120." are combined with all group rows
        // through HesapSatiri.Dizi.
        IReadOnlyList<ValbeLia.Core.Models.HesapSatiri> yeni = ValbeLia.Core.Models.HesapSatiri.Dizi(
            _cariVm.Cariler.Where(s => !s.Kaynak.GrMi
                                       && s.Kaynak.OdemeKodu.StartsWith("120.", StringComparison.Ordinal))
                            .Select(s => s.Kaynak.Cari),
            _cariVm.Cariler.Where(s => s.Kaynak.GrMi).Select(s => s.Kaynak.Gr));
        // Unchanged list: return early, keeping the selection and skipping notifications.
        if (_odemeCarileri.SequenceEqual(yeni))
        {
            return;
        }
        _odemeCarileri = yeni;
        // Hiç seçim yapılmadıysa (ya da seçilen cari yeni listede yoksa) varsayılan hesaba geç.
        if (SeciliOdemeCariKod is null || yeni.All(c => c.OdemeKodu != SeciliOdemeCariKod))
        {
            SeciliOdemeCariKod = VarsayilanHesap(yeni);
        }
        // In whole-balance mode the amount follows the debt of the possibly new account.
        if (TutarTumBakiyeden)
        {
            TutariBorcaEsitle();
        }
        HesaplariTazele();
    }

    /// <summary>
    /// Oturumdaki kullanıcının kendi cari koduyla eşleşen (grup olmayan) hesap; yoksa tek bir grup dışı
    /// hesap varsa o; aksi hâlde seçim yok.
    /// </summary>
    private string? VarsayilanHesap(IReadOnlyList<ValbeLia.Core.Models.HesapSatiri> adaylar)
        => adaylar.FirstOrDefault(c => !c.GrMi && c.OdemeKodu == _auth.CurrentUser?.CariKod)?.OdemeKodu
           ?? (adaylar is [{ GrMi: false } tek] ? tek.OdemeKodu : null);

    /// <summary>Seçenekleri yeniden kurar, seçili hesap korunur.</summary>
    private void HesaplariTazele()
    {
        // The selection is read before the rebuild. OdemeCarisi includes the single-account
        // fallback, so a lone account's row shows as selected.
        string? secili = OdemeCarisi?.OdemeKodu;
        OdemeHesaplari.ReplaceAll(_odemeCarileri
            .Select(c => new OdemeHesabiSatir(c, c.OdemeKodu == secili))
            .ToList());
        // Refreshes every account-dependent property, including the step numbers that depend on
        // the account step.
        Bildir(nameof(OdemeHesabiKartiVar), nameof(HesapSecilebilir), nameof(HesapSecili), nameof(OdemeCariKod),
            nameof(OdemeCariUnvan), nameof(OdemeCariBakiye), nameof(OdemeCariDurumMetni), nameof(OdemeCariDurum),
            nameof(OdemeHesabiSeciciUnvan), nameof(AktarilabilirBorc),
            "TumBakiyeVar", nameof(FormGecerli), nameof(AdimTutarNo), nameof(AdimKartNo), nameof(AdimTaksitNo));
        OzetiTazele();
    }

    /// <summary>
    /// Goes through the property setter, so OnSeciliOdemeCariKodChanged runs.
    /// </summary>
    public void OdemeHesabiSec(string? kod) => SeciliOdemeCariKod = kod;

    [RelayCommand]
    private void TumBakiyeyiYaz()
    {
        // Without a positive debt there is nothing to fill in.
        if (AktarilabilirBorc is not { } borc)
        {
            return;
        }
        // BorcMetni rounds up to the kuruş, e.g. a debt of 1234,561 is written as 1234,57; the
        // whole-balance flag is kept on.
        TutariYaz(TutarGiris.Yaz(BorcMetni(borc), false), tumBakiyeden: true);
        HataMesaji = null;
    }

    /// <summary>Seçili cari'nin kalan borcunu tutara yazar — <see cref="TutarTumBakiyeden"/> açıkken hesap değişince çağrılır.</summary>
    private void TutariBorcaEsitle()
    {
        // The new account has no debt, so the amount is cleared and whole-balance mode ends.
        if (AktarilabilirBorc is not { } borc)
        {
            TutariYaz(string.Empty, false);
            return;
        }
        TutariYaz(TutarGiris.Yaz(BorcMetni(borc), false), true);
    }

    private void TutariYaz(string ham, bool tumBakiyeden)
    {
        // Assigning Tutar runs OnTutarChanged, which clears TutarTumBakiyeden. Setting the flag
        // afterwards restores it, so this order matters.
        Tutar = ham;
        TutarTumBakiyeden = tumBakiyeden;
    }

    /// <summary>Borcu kuruşa yukarı yuvarlayıp Türkçe biçimde yazar.</summary>
    private static string BorcMetni(decimal borc)
        => (Math.Ceiling(borc * 100m) / 100m).ToString("0.00", Bicim.Tr);

    [RelayCommand]
    private void Baslat()
    {
        // Checks run in a fixed order: acquirer, upper bound, field flags, account choice.
        HataMesaji = null;
        if (EfektifAcquirer is not { } acquirer)
        {
            HataMesaji = "Ödeme altyapısı yüklenemedi. Tekrar deneyin.";
            return;
        }
        decimal? tutar = TutarSayisal;
        // A null amount compares false here and is caught by the positive-amount check below.
        if (tutar > TutarUstSinir)
        {
            TutarHatali = true;
            HataMesaji = "Tutar " + Bicim.TlKurussuz(TutarUstSinir) + "'den büyük olamaz.";
            return;
        }
        // All flags are recomputed together. A missing holder name is flagged but doesn't stop the
        // payment; the request then carries a null holder.
        TutarHatali = tutar is not > 0m;
        bool kartNoHatali = KartNoLuhnGecerli != true;
        KartNoHatali = kartNoHatali;
        bool sktHatali = SktRakam.Length != 4;
        SktHatali = sktHatali;
        bool cvvHatali = Cvv.Length is not (3 or 4);
        CvvHatali = cvvHatali;
        KartSahibiHatali = KartSahibi.Trim().Length == 0;
        if (TutarHatali || kartNoHatali || sktHatali || cvvHatali)
        {
            return;
        }
        // Only reached with valid card fields; the account is required only when there is a choice
        // to make.
        if (HesapSecilebilir && OdemeCarisi is null)
        {
            HataMesaji = "Ödemenin hangi hesabınıza işleneceğini seçin.";
            return;
        }
        // Stores the full request, card data included, in the temporary store. The instalment
        // count is at least 1 and the holder is trimmed.
        _gecici.Koy(new KartOdemeIstegi(acquirer.Id, OdemeCarisi?.OdemeKodu, tutar!.Value, Math.Max(Taksit, 1),
            string.IsNullOrWhiteSpace(KartSahibi) ? null : KartSahibi.Trim(), KartNoHam, SktRakam, Cvv));
        // Set last, so the request is already stored when Hazir3dIstek changes.
        Hazir3dIstek = new KartOdeme3dArg(acquirer.Id, tutar!.Value);
    }

    public void FormuTemizle()
    {
        // The temporary request is cleared first. Each property assignment below runs its own
        // change hook; clearing KartNo also starts a lookup that resets BinSonuc.
        _gecici.Temizle();
        Tutar = string.Empty;
        TutarTumBakiyeden = false;
        KartSahibi = string.Empty;
        KartNo = string.Empty;
        Skt = string.Empty;
        Cvv = string.Empty;
        Taksit = 1;
        BinSonuc = null;
        KartNoLuhnGecerli = null;
        SktGecmisMi = false;
        KartSahibiHatali = false;
        CvvHatali = false;
        SktHatali = false;
        KartNoHatali = false;
        TutarHatali = false;
        HataMesaji = null;
        BilgiMesaji = null;
        // Forgets the last logo keys so the next LogolariTazele treats any key as new.
        _sonSemaAnahtar = null;
        _sonBankaLogoYolu = null;
        _sonAcquirerLogoYolu = null;
        BankaLogo = null;
        SemaLogo = null;
        AcquirerLogo = null;
        OzetiTazele();
    }

    public void Sifirla()
    {
        FormuTemizle();
        // Beyond the form reset, it drops the acquirers so the next LoadAsync fetches them again,
        // and it stops any pending BIN lookup.
        _bankalar = [];
        AktifPosYok = false;
        _sonAcquirerLogoYolu = null;
        AcquirerLogo = null;
        _binCts?.Cancel();
        _binCts = null;
        HataKodu = null;
        // Clearing accounts and selection before HesaplariTazele empties the rows and re-notifies
        // the account properties.
        _odemeCarileri = [];

        SeciliOdemeCariKod = null;
        HesaplariTazele();
        Hazir3dIstek = null;
    }

    /// <summary>
    /// Raises PropertyChanged for each name in the given order.
    /// </summary>
    private void Bildir(params string[] adlar)
    {
        foreach (var ad in adlar)
        {
            OnPropertyChanged(ad);
        }
    }

    // --- Alan değişim kancaları -------------------------------------------------------------------

    partial void OnTutarChanged(string value)
    {
        // When the formatter changes the text, the value is reassigned and this call returns. The
        // nested call with the formatted text then does the rest, so that work runs once on stable
        // text.
        string bicimli = TutarGiris.Yaz(value, false);
        if (bicimli != value)
        {
            Tutar = bicimli;
            return;
        }
        TutarTumBakiyeden = false;
        TutarHatali = false;
        HataMesaji = null;
        AtlananUstAlanlariIsaretle();
        TaksitleriTazele();
        Bildir(nameof(TutarSayisal), nameof(FormGecerli), nameof(OdeButonMetni));
        OzetiTazele();
    }

    partial void OnKartSahibiChanged(string value)
    {
        // Names longer than 60 characters are cut to 60, following the same reassign-and-return
        // pattern.
        if (value.Length > 60)
        {
            KartSahibi = value.Substring(0, 60);
            return;
        }
        HataMesaji = null;
        KartSahibiHatali = false;
        AtlananUstAlanlariIsaretle();
    }

    partial void OnKartNoChanged(string value)
    {
        // Same pattern: only the formatted number reaches validation and the lookup.
        string bicimli = ValbeLia.Core.Util.KartNo.Bicimle(value);
        if (bicimli != value)
        {
            KartNo = bicimli;
            return;
        }
        string temiz = ValbeLia.Core.Util.KartNo.Temiz(bicimli);
        // Luhn state is computed on digits only and feeds FormGecerli and KartBilgisiTamam.
        KartNoLuhnGecerli = ValbeLia.Core.Util.KartNo.LuhnDurumu(temiz);
        KartNoHatali = false;
        HataMesaji = null;
        AtlananUstAlanlariIsaretle();
        Bildir(nameof(FormGecerli), nameof(KartNoHam));
        OzetiTazele();
        // Fire-and-forget lookup; its own cancellation keeps only the latest number's result.
        _ = BinSorgulaAsync(temiz);
    }

    partial void OnSktChanged(string value)
    {
        // Same reassign-and-return pattern, using SonKullanma's formatter.
        string bicimli = SonKullanma.Bicimle(value, false, null);
        if (bicimli != value)
        {
            Skt = bicimli;
            return;
        }
        // Expiry is checked on the digits, so a format separator doesn't affect it.
        SktGecmisMi = SktGecmis(SktRakam);
        SktHatali = false;
        HataMesaji = null;
        AtlananUstAlanlariIsaretle();
        Bildir(nameof(FormGecerli), nameof(SktIpucu), nameof(SktRakam));
        OzetiTazele();
    }

    partial void OnCvvChanged(string value)
    {
        // Keeps only the first four digits, e.g. "12a345" becomes "1234", then reassigns if the
        // text changed.
        string rakamlar = new(value.Where(char.IsDigit).ToArray());
        if (rakamlar.Length > 4)
        {
            rakamlar = rakamlar.Substring(0, 4);
        }
        if (rakamlar != value)
        {
            Cvv = rakamlar;
            return;
        }
        CvvHatali = false;
        HataMesaji = null;
        AtlananUstAlanlariIsaretle();
        Bildir(nameof(FormGecerli));
        OzetiTazele();
    }

    /// <summary>
    /// Crossing between 1 and more instalments can switch EfektifAcquirer, and with it the acquirer
    /// logo.
    /// </summary>
    partial void OnTaksitChanged(int value)
    {
        HataMesaji = null;
        Bildir(nameof(EfektifAcquirer), nameof(OdeButonMetni));
        OzetiTazele();
    }

    partial void OnBinSonucChanged(PosBinSonuc? value)
    {
        // A new BIN result changes the ceiling and options, so the rows are rebuilt before the
        // dependent properties are notified.
        TaksitleriTazele();
        Bildir(nameof(TaksitYapilabilir), nameof(MaxTaksit), nameof(TaksitSecenekVar), nameof(TaksitNotu),
            nameof(TaksitKapaliNotuVar), nameof(EfektifAcquirer), nameof(OdeButonMetni));
        OzetiTazele();
    }

    partial void OnSeciliOdemeCariKodChanged(string? value)
    {
        // Whole-balance mode rewrites the amount for the newly selected account before the rows
        // are rebuilt.
        if (TutarTumBakiyeden)
        {
            TutariBorcaEsitle();
        }
        HataMesaji = null;
        HesaplariTazele();
    }
}
