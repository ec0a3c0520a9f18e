namespace ValbeLia.Core.Util;

/// <summary>Teklif satırındaki iskonto, KDV ve kâr hesabının sonucu. "Marj" modunda kâr,
/// satış fiyatının içinden hesaplanır: iskontoluFiyat / (1 - karOrani/100).</summary>
public sealed record IskontoSonuc(
  double IskontoluTutar,
  double VergiDahilTutar,
  double KarliTutar,
  double KarliVergiDahilTutar,
  double KarTutari,
  double KarTutariVergiDahil);

public static class IskontoHesap
{
  // Marj-modu bölen tabanı: %100 ve üzeri marjda sıfıra bölmeyi önler.
  public const double MarjBolenTabani = 0.0001;

  public static IskontoSonuc Hesapla(double listeFiyati, double iskontoOrani, double vergiOrani, double karOrani, bool karMarjModu)
  {
    // The discount is clamped to 0–100, but the tax rate is not.
    var iskontoluFiyat = listeFiyati * ((100.0 - Math.Clamp(iskontoOrani, 0, 100)) / 100.0);
    var vergiliFiyat = iskontoluFiyat * (1.0 + vergiOrani / 100.0);
    // A negative profit rate counts as zero.
    var kar = Math.Max(karOrani, 0);
    // From 100 at 20%: margin mode gives 100 / 0.8 = 125 (profit 25, 20% of the price); markup
    // mode gives 120. At 100% or more the divisor is the floor, so the price becomes ×10000.
    var karliFiyat = karMarjModu
      ? iskontoluFiyat / Math.Max(1.0 - kar / 100.0, MarjBolenTabani)
      : iskontoluFiyat * (1.0 + kar / 100.0);
    var karVergisiz = karliFiyat - iskontoluFiyat;
    var karVergili = karVergisiz * (1.0 + vergiOrani / 100.0);
    return new IskontoSonuc(iskontoluFiyat, vergiliFiyat, karliFiyat, karliFiyat * (1.0 + vergiOrani / 100.0), karVergisiz, karVergili);
  }
}
