using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop;

/// <summary>
/// x:Bind fonksiyon bağlamaları: XAML'deki tüm dönüşümler buradan yapılır (dönüştürücü yok).
/// Liste durumlarının kuralları GeriBildirimViewModel'dekilerle aynıdır: 403/404 ve boş liste
/// "modül hazır değil", boş listede hata "gerçek hata", dolu listede hata "bayat veri" sayılır.
/// Fırçalar seçili temaya göre <see cref="TemaFircalari"/>ndan çözülür.
/// </summary>
public static class X
{
    /// <summary>
    /// Collapsed, not Hidden, so a hidden element takes no layout space.
    /// </summary>
    private static Visibility Vis(bool gorunur) => gorunur ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// Parsed as (kod is 403 or 404) &amp;&amp; sayi == 0. A 403 with rows already listed is not
    /// "not ready", and a null kod never is.
    /// </summary>
    private static bool HazirDegil(int? kod, int sayi) => kod is 403 or 404 && sayi == 0;

    // ---------- Genel ----------

    public static Visibility BoolToVis(bool deger) => Vis(deger);

    public static Visibility TersBoolToVis(bool deger) => Vis(!deger);

    /// <summary>
    /// Null, empty and whitespace-only text all count as absent.
    /// </summary>
    public static Visibility MetinToVis(string? metin) => Vis(!string.IsNullOrWhiteSpace(metin));

    public static bool MetinVarMi(string? metin) => !string.IsNullOrWhiteSpace(metin);

    public static bool Not(bool deger) => !deger;

    /// <summary>
    /// Visible when the value is null, so a fallback element shows in place of a missing one.
    /// </summary>
    public static Visibility NullToVis(object? deger) => Vis(deger is null);

    public static Visibility NotNullToVis(object? deger) => Vis(deger is not null);

    public static Brush Firca(string anahtar) => TemaFircalari.Coz(anahtar);

    // ---------- Liste durumları ----------

    /// <summary>İlk yükleme: liste henüz boşken gösterilir; dolu listede arka plan yenilemesi sessizdir.</summary>
    public static Visibility ListeYuklemeVis(bool yukleniyor, int sayi) => Vis(yukleniyor && sayi == 0);

    public static Visibility ModulHazirDegilVis(int? kod, int sayi) => Vis(HazirDegil(kod, sayi));

    /// <summary>
    /// A central-account error hides this panel so only its own panel shows.
    /// </summary>
    public static Visibility ModulHazirDegilVis(int? kod, int sayi, bool merkezHatasi) =>
        Vis(HazirDegil(kod, sayi) && !merkezHatasi);

    /// <summary>
    /// Example: mesaj set, kod 500, sayi 0 → visible; same with kod 404 → hidden, the not-ready
    /// panel shows instead.
    /// </summary>
    public static Visibility GercekHataVis(string? mesaj, int? kod, int sayi) =>
        Vis(mesaj is not null && sayi == 0 && !HazirDegil(kod, sayi));

    public static Visibility GercekHataVis(string? mesaj, int? kod, int sayi, bool merkezHatasi) =>
        Vis(mesaj is not null && sayi == 0 && !HazirDegil(kod, sayi) && !merkezHatasi);

    /// <summary>
    /// Rows stay on screen and a strip reports the failure; a 403/404 with rows also lands here.
    /// </summary>
    public static Visibility BayatVeriSeritVis(string? mesaj, int? kod, int sayi) =>
        Vis(mesaj is not null && sayi > 0 && !HazirDegil(kod, sayi));

    /// <summary>
    /// Only a non-null mesaj blocks the empty state; the check is null, not whitespace.
    /// </summary>
    public static Visibility BosDurumVis(bool yukleniyor, int sayi, string? mesaj) =>
        Vis(!yukleniyor && sayi == 0 && mesaj is null);

    /// <summary>Merkez hesabın reddi: listede veri yokken ayrı panelde söylenir.</summary>
    public static Visibility MerkezHatasiVis(bool merkezHatasi, int sayi) => Vis(merkezHatasi && sayi == 0);

    /// <summary>Bayat veri şeridinin "Tekrar dene" komutu; tekrar denemenin anlamsız olduğu durumda
    /// null döner ve şerit düğmeyi gizler.</summary>
    public static ICommand? TekrarKomutu(ICommand komut, int? kod) => kod is 403 or 404 ? null : komut;

    /// <summary>
    /// A central-account error hides the retry button whatever the kod.
    /// </summary>
    public static ICommand? TekrarKomutu(ICommand komut, int? kod, bool merkezHatasi) =>
        merkezHatasi ? null : TekrarKomutu(komut, kod);

    // ---------- Bakiye ----------

    public static Brush BakiyeTutarBrush(BakiyeDurumu durum) => Firca(durum switch
    {
        BakiyeDurumu.Borclu => "SystemFillColorCriticalBrush",
        BakiyeDurumu.Alacakli => "SystemFillColorSuccessBrush",
        _ => "TextFillColorSecondaryBrush",
    });

    /// <summary>
    /// Background counterpart of BakiyeTutarBrush for the same three states.
    /// </summary>
    public static Brush BakiyeSoftBrush(BakiyeDurumu durum) => Firca(durum switch
    {
        BakiyeDurumu.Borclu => "SystemFillColorCriticalBackgroundBrush",
        BakiyeDurumu.Alacakli => "SystemFillColorSuccessBackgroundBrush",
        _ => "SubtleFillColorSecondaryBrush",
    });

    public static string BakiyeGlyph(BakiyeDurumu durum) => durum switch
    {
        BakiyeDurumu.Borclu => "\uE74B",   // aşağı ok
        BakiyeDurumu.Alacakli => "\uE74A", // yukarı ok
        _ => "\uE73E",                     // onay
    };

    /// <summary>Sparkline çizgisi: seri sıfırı kesiyorsa sıfırın üstü (borç) borç rengiyle çizilir.</summary>
    public static Brush SparklineUstBrush(bool sifiriKesiyor, BakiyeDurumu durum) =>
        sifiriKesiyor ? Firca("SystemFillColorCriticalBrush") : BakiyeTutarBrush(durum);

    /// <summary>Sıfırın altı (alacak); seri sıfırı kesmiyorsa ayrı renk yok.</summary>
    public static Brush? SparklineAltBrush(bool sifiriKesiyor) =>
        sifiriKesiyor ? Firca("SystemFillColorSuccessBrush") : null;

    /// <summary>
    /// No zero line is drawn unless the series crosses zero.
    /// </summary>
    public static Brush? SifirCizgisiBrush(bool sifiriKesiyor) =>
        sifiriKesiyor ? Firca("TextFillColorTertiaryBrush") : null;

    // ---------- Satır vurguları ----------

    public static string AkordeonGlyph(bool genisletildi) => genisletildi ? "\uE70D" : "\uE76C";

    /// <summary>Yön rengi: alacak / alım / artış yeşil, tersi kırmızı.</summary>
    public static Brush YonFirca(bool artiMi) =>
        Firca(artiMi ? "SystemFillColorSuccessBrush" : "SystemFillColorCriticalBrush");

    /// <summary>
    /// A warning turns the border to the caution colour instead of the normal text-box border.
    /// </summary>
    public static Brush HataKenarBrush(bool uyari) =>
        Firca(uyari ? "SystemFillColorCautionBrush" : "TextControlBorderBrush");

    public static Brush IskontoVurguBrush(bool vurgulu) =>
        Firca(vurgulu ? "AccentTextFillColorPrimaryBrush" : "TextFillColorPrimaryBrush");

    public static Brush KatalogDurumEkiBrush(bool vurgulu) =>
        Firca(vurgulu ? "AccentTextFillColorPrimaryBrush" : "TextFillColorSecondaryBrush");

    /// <summary>
    /// Returns bool? to fit IsChecked. The comparison is exact, so 0.1 + 0.2 does not match a hedef
    /// of 0.3.
    /// </summary>
    public static bool? VergiSecili(double oran, double hedef) => oran == hedef;

    // ---------- Kart ile ödeme ----------

    /// <summary>POS modülü kapalı (403/404) ya da hesapta aktif POS yok.</summary>
    public static Visibility PosModulHazirDegilVis(int? kod, bool aktifPosYok) => Vis(kod is 403 or 404 || aktifPosYok);

    /// <summary>
    /// With the module closed the spinner stays hidden even while loading.
    /// </summary>
    public static Visibility PosYuklemeVis(int? kod, bool yukleniyor) => Vis(yukleniyor && kod is not (403 or 404));

    /// <summary>
    /// The form needs loading finished, the module open and an active POS.
    /// </summary>
    public static Visibility PosFormVis(int? kod, bool yukleniyor, bool aktifPosYok) =>
        Vis(!yukleniyor && kod is not (403 or 404) && !aktifPosYok);

    public static Brush OdeButonBrush(bool formGecerli) =>
        Firca(formGecerli ? "AccentFillColorDefaultBrush" : "AccentFillColorDisabledBrush");

    public static Brush OdeButonYaziBrush(bool formGecerli) =>
        Firca(formGecerli ? "TextOnAccentFillColorPrimaryBrush" : "TextOnAccentFillColorDisabledBrush");

    public static Brush OzetTutarBrush(bool tutarGecerli) =>
        Firca(tutarGecerli ? "TextFillColorPrimaryBrush" : "TextFillColorTertiaryBrush");

    /// <summary>Adım rozeti: tamamlanan adım yeşil.</summary>
    public static Brush AdimZemin(bool tamam) =>
        Firca(tamam ? "SystemFillColorSuccessBrush" : "ControlAltFillColorSecondaryBrush");

    public static Brush AdimYazi(bool tamam) =>
        Firca(tamam ? "TextOnAccentFillColorPrimaryBrush" : "TextFillColorSecondaryBrush");

    public static Brush HataCerceveBrush(bool hatali) =>
        Firca(hatali ? "SystemFillColorCriticalBrush" : "ControlStrokeColorDefaultBrush");

    /// <summary>
    /// Uniform 2 px border when in error, 1 px otherwise.
    /// </summary>
    public static Thickness HataCerceveKalinlik(bool hatali) => new(hatali ? 2 : 1);

    /// <summary>Kart numarası: hatalı ya da Luhn'u tutmayan numara kırmızı, Luhn'u tutan yeşil çerçeve.</summary>
    public static Brush KartNoCerceveBrush(bool hatali, bool? luhnGecerli) =>
        hatali || luhnGecerli == false ? Firca("SystemFillColorCriticalBrush")
        : luhnGecerli == true ? Firca("SystemFillColorSuccessBrush")
        : Firca("ControlStrokeColorDefaultBrush");

    /// <summary>
    /// Same condition as the red brush; an unknown Luhn result (null) keeps 1 px.
    /// </summary>
    public static Thickness KartNoCerceveKalinlik(bool hatali, bool? luhnGecerli) =>
        HataCerceveKalinlik(hatali || luhnGecerli == false);

    public static Visibility LuhnHataVis(bool? luhnGecerli) => Vis(luhnGecerli == false);

    // Kart önizlemesi: alan boşken yer tutucu gösterilir.

    public static string KartNoGoster(string kartNo) =>
        string.IsNullOrWhiteSpace(kartNo) ? "•••• •••• •••• ••••" : kartNo;

    public static string SktGoster(string skt) => string.IsNullOrWhiteSpace(skt) ? "AA/YY" : skt;

    /// <summary>
    /// Trimmed, then upper-cased with the culture in Bicim.Tr rather than the current culture.
    /// </summary>
    public static string KartSahibiGoster(string kartSahibi) =>
        string.IsNullOrWhiteSpace(kartSahibi) ? "AD SOYAD" : kartSahibi.Trim().ToUpper(Bicim.Tr);

    /// <summary>Şema logosu yüklenemediğinde yerine yazılan ad.</summary>
    public static string KartSemaEtiket(string sema) => sema switch
    {
        "VISA" => "VISA",
        "MASTERCARD" => "Mastercard",
        "TROY" => "TROY",
        "AMEX" => "American Express",
        _ => string.Empty,
    };
}
