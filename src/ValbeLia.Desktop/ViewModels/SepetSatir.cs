using CommunityToolkit.Mvvm.ComponentModel;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>Sipariş/fatura sepetindeki tek satır. Miktar maskelidir (virgülden sonra 2 hane) ve tutarlar anında değişir.</summary>
public sealed partial class SepetSatir : ObservableObject
{
    public event EventHandler? Degisti;

    private SepetSatir(long id, string stokKod, string stokIsim, string birim, decimal birimFiyat, decimal brutFiyat,
        IReadOnlyList<decimal> iskontoOranlari, decimal kdvOrani, bool fiyatBulundu,
        string birim2Ad, decimal birim2Carpan, string birim3Ad, decimal birim3Carpan)
    {
        Id = id;
        StokKod = stokKod;
        StokIsim = stokIsim;
        Birim = birim;
        BirimFiyat = birimFiyat;
        BrutFiyat = brutFiyat;
        IskontoOranlari = iskontoOranlari;
        KdvOrani = kdvOrani;
        FiyatBulundu = fiyatBulundu;
        Birim2Ad = birim2Ad;
        Birim2Carpan = birim2Carpan;
        Birim3Ad = birim3Ad;
        Birim3Carpan = birim3Carpan;
    }

    public long Id { get; }
    public string StokKod { get; }
    public string StokIsim { get; }
    public string Birim { get; }
    public decimal BirimFiyat { get; }
    /// <summary>İskonto öncesi fiyat; yoksa <see cref="BirimFiyat"/>.</summary>
    public decimal BrutFiyat { get; }
    public IReadOnlyList<decimal> IskontoOranlari { get; }
    public decimal KdvOrani { get; }
    public bool FiyatBulundu { get; }
    [ObservableProperty]
    private bool mukerrer;

    /// <summary>Alternatif birim adı (kutu, karton…).</summary>
    public string Birim2Ad { get; }
    public decimal Birim2Carpan { get; }
    public string Birim3Ad { get; }
    public decimal Birim3Carpan { get; }

    /// <summary>Miktar kutusunun içindeki metin; virgülden sonra en çok 2 haneye maskelenir.</summary>
    [ObservableProperty]
    private string miktarMetni = string.Empty;

    partial void OnMiktarMetniChanged(string value)
    {
        string maskeli = SiparisSayi.Maskele(value, 2);
        // Assigning the masked text re-enters this handler with the final value, which does the
        // refresh and raises Degisti; returning here keeps that from happening twice.
        if (!string.Equals(maskeli, value, StringComparison.Ordinal)) { MiktarMetni = maskeli; return; }
        MiktarUyari = false;
        // Elle yazılan miktar artık paketten/kutudan gelmiyor; geri dönüş seçimi yolda kalmasın.
        BirimUygulandi = false;
        TutarlariTazele();
        // Degisti is raised only for the final, masked text.
        Degisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Alternatif birime çevrildiğini işaretler. Tutarlar zaten MiktarMetni üzerinden hesaplanır;
    /// buradaki işaretleme yalnızca birim seçeneğinin görünürlüğünü etkiler.
    /// </summary>
    [ObservableProperty]
    private bool birimUygulandi;

    /// <summary>Boş bırakılan miktar otomatik olarak 1'e tamamlandıysa işaretlidir.</summary>
    [ObservableProperty]
    private bool miktarUyari;

    /// <summary>
    /// BirimSecenekVar reads this flag, so the view must be told when it changes.
    /// </summary>
    partial void OnBirimUygulandiChanged(bool value) => OnPropertyChanged(nameof(BirimSecenekVar));

    // Metinden çözülen miktar.
    public decimal Miktar => SiparisSayi.Coz(MiktarMetni);

    public decimal Tutar => SiparisSatirHesap.Tutar(BrutFiyat, Miktar);

    public decimal IskontoTutar => SiparisSatirHesap.IskontoTutar(Tutar, IskontoOranlari);

    public bool IskontoVar => SiparisSatirHesap.IskontoVar(IskontoOranlari);

    /// <summary>
    /// The net is clamped at zero, so discounts larger than the amount never give a negative line.
    /// </summary>
    public decimal Net => Math.Max(Tutar - IskontoTutar, 0m);

    /// <summary>
    /// For example, a net of 100 with a KdvOrani of 20 gives 20 tax and a line total of 120.
    /// </summary>
    public decimal KdvTutar => Net * KdvOrani / 100m;

    public decimal SatirToplam => Net + KdvTutar;

    /// <summary>Fiyat listede yoksa TL yazılmaz — 0,00 TL "kesin ücretsiz" demektir, bu ise bilinmiyor.</summary>
    public string BirimFiyatMetni => FiyatBulundu ? Bicim.Tl(BirimFiyat) : "—";

    public string IskontoMetni => SiparisSatirHesap.OranMetni(IskontoOranlari);

    /// <summary>İskonto yoksa boş döner; ekranda üstü çizili gösterilir.</summary>
    public string BrutFiyatMetni => IskontoVar ? Bicim.Tl(BrutFiyat) : string.Empty;

    public string KdvMetni => FiyatBulundu ? SiparisSayi.Yuzde(KdvOrani) : "—";

    public string SatirToplamMetni => Bicim.Tl(SatirToplam);

    /// <summary>Ayrıntı satırı: fiyat listede yoksa yalnız stok kodu — "Net 0,00 TL" bir şeyi söylemez, belirsizlik verir.</summary>
    public string AltSatirMetni => FiyatBulundu ? $"{StokKod} · Net {Bicim.Tl(Net)}" : StokKod;

    public bool FiyatYok => !FiyatBulundu;

    // Boş ya da ~1 çarpanı birimi seçenek yapmaz.
    private static bool AnlamliCarpan(decimal carpan) => carpan > 0m && Math.Abs(carpan - 1m) > 0.000001m;

    /// <summary>İkinci birim tanımlıysa ve çarpan anlamlıysa seçenek olarak sunulur.</summary>
    public bool Birim2Var => !string.IsNullOrWhiteSpace(Birim2Ad) && AnlamliCarpan(Birim2Carpan);
    public bool Birim3Var => !string.IsNullOrWhiteSpace(Birim3Ad) && AnlamliCarpan(Birim3Carpan);
    public string Birim2Etiket => $"{Birim2Ad} ×{Bicim.Miktar(Birim2Carpan)}";
    public string Birim3Etiket => $"{Birim3Ad} ×{Bicim.Miktar(Birim3Carpan)}";

    /// <summary>Birime çevir seçeneği — uygulanmamış ve miktar girilmiş olmalı.</summary>
    public bool BirimSecenekVar => !BirimUygulandi && Miktar > 0m && (Birim2Var || Birim3Var);

    /// <summary>Aktarımla eklenen satırlar için — verilen fiyat/ürün bilgisiyle kurulur, miktar varsa atanır.</summary>
    public static SepetSatir AktarimdanKur(long id, string stokKod, UrunFiyat? fiyat, Urun? yedek,
        string miktarMetni)
    {
        var satir = Kur(id, stokKod, fiyat, yedek);
        // An empty text leaves the quantity blank, so MiktariTamamla can later fill it with 1.
        if (miktarMetni.Length > 0) satir.MiktarMetni = miktarMetni;
        return satir;
    }

    /// <summary>Taslak satırından geri kur — miktar ve uygulanmış birim işareti birlikte.</summary>
    public static SepetSatir TaslaktanKur(long id, SiparisTaslakSatiri t)
        => new(id, t.StokKod, t.StokIsim, t.Birim, t.BirimFiyat, t.BrutFiyat, t.IskontoOranlari, t.KdvOrani, t.FiyatBulundu,
            t.Birim2Ad, t.Birim2Carpan, t.Birim3Ad, t.Birim3Carpan)
        { MiktarMetni = t.MiktarMetni, BirimUygulandi = t.BirimUygulandi };

    public SiparisTaslakSatiri TaslagaCevir() => new(StokKod, StokIsim, Birim, MiktarMetni, BirimFiyat, BrutFiyat,
        IskontoOranlari, KdvOrani, FiyatBulundu, Birim2Ad, Birim2Carpan, Birim3Ad, Birim3Carpan, BirimUygulandi);

    /// <summary>
    /// A price record is always given here, so FiyatBulundu is true.
    /// </summary>
    public static SepetSatir Olustur(long id, Urun urun, UrunFiyat fiyat) => Kur(id, urun.Kod, fiyat, urun);

    private static SepetSatir Kur(long id, string stokKod, UrunFiyat? fiyat, Urun? yedek)
    {
        string isim = !string.IsNullOrWhiteSpace(fiyat?.StokIsim) ? fiyat.StokIsim!
            : !string.IsNullOrWhiteSpace(yedek?.Isim) ? yedek.Isim!
            : stokKod;
        string? birim = fiyat?.BirimAdi ?? yedek?.Birim;
        decimal birimFiyat = fiyat?.BirimFiyat ?? 0m;
        // The gross price falls back to the unit price, and to 0 when there is no price record.
        decimal brut = fiyat?.BrutFiyat ?? fiyat?.BirimFiyat ?? 0m;
        IReadOnlyList<decimal> iskonto = fiyat?.IskontoOranlari ?? Array.Empty<decimal>();
        decimal kdvOrani = fiyat?.KdvOrani ?? 0m;
        // Only the presence of a price record decides this. A line built from the product alone
        // shows "—" instead of 0,00 TL.
        bool bulundu = fiyat != null;
        // Fiyat birim bilgisini taşımıyorsa ürünün kendi birim tanımı kullanılır.
        string? b2Ad = fiyat?.Birim2Ad ?? yedek?.Birim2Ad;
        // Each name and multiplier falls back on its own, so a name and its multiplier can come
        // from different sources.
        decimal b2Carpan = fiyat?.Birim2Carpan ?? yedek?.Birim2Carpan ?? 0m;
        string? b3Ad = fiyat?.Birim3Ad ?? yedek?.Birim3Ad;
        decimal b3Carpan = fiyat?.Birim3Carpan ?? yedek?.Birim3Carpan ?? 0m;
        return new SepetSatir(id, stokKod, isim, birim, birimFiyat, brut, iskonto, kdvOrani, bulundu,
            b2Ad, b2Carpan, b3Ad, b3Carpan);
    }

    /// <summary>
    /// Satırı seçilen alternatif birime çevirir — miktarı katsayıyla çarpar, ikinci çevirmeye izin vermez.
    /// </summary>
    public void BirimUygula(decimal carpan)
    {
        // A second conversion is ignored until the quantity is edited by hand, since that edit
        // clears the flag. A zero or empty quantity is never converted.
        if (BirimUygulandi || carpan <= 0m || Miktar <= 0m) return;
        // For example, a quantity of 3 with multiplier 12 becomes the text for 36.
        MiktarMetni = SiparisSayi.Metin(SiparisSayi.Para2(Miktar * carpan));
        MiktarUyari = false;
        // This must come after the MiktarMetni assignment, because the change handler resets
        // BirimUygulandi to false. TaslaktanKur relies on the same order in its initializer.
        BirimUygulandi = true;
    }

    /// <summary>
    /// Miktar boş bırakılmış satırı 1'e tamamlar ve satırı uyarı ile işaretler.
    /// Miktar doluysa bir şey yapmaz.
    /// </summary>
    public bool MiktariTamamla()
    {
        // Text made only of whitespace counts as empty and is replaced.
        if (MiktarMetni.Trim().Length > 0) return false;
        MiktarMetni = "1";
        // Set after the assignment, because the change handler clears the warning.
        MiktarUyari = true;
        return true;
    }

    /// <summary>Kullanıcı miktara dokunduğu an: elle düzeltilen miktarın artık varsayımla ilgisi yok.</summary>
    public void MiktarUyariyiKaldir() => MiktarUyari = false;

    /// <summary>Miktar değişince türetilen tutarları bildirir.</summary>
    private void TutarlariTazele()
    {
        OnPropertyChanged(nameof(Miktar));
        OnPropertyChanged(nameof(SatirToplamMetni));
        OnPropertyChanged(nameof(AltSatirMetni));
        OnPropertyChanged(nameof(BirimSecenekVar));
    }
}
