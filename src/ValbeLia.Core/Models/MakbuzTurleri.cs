namespace ValbeLia.Core.Models;

/// <summary><see cref="MakbuzTuru"/> başına metinler ve API değeri — tek kaynak.</summary>
public static class MakbuzTurleri
{
    // GET /pos/odeme/kartlarim "tip" sorgu değerleri.
    private const string NakitApiDegeri = "nakit";
    /// <summary>
    /// Card is the fallback in every switch here. Any MakbuzTuru other than Nakit, Cek or Senet
    /// gets the card API value and card texts, including members added later.
    /// </summary>
    private const string KartApiDegeri = "kart";
    /// <summary>
    /// These strings are sent as the tip query value, so changing one changes which receipts the
    /// server returns.
    /// </summary>
    private const string CekApiDegeri = "cek";
    private const string SenetApiDegeri = "senet";

    /// <summary>Ödemelerim isteğinin <c>tip</c> parametresi.</summary>
    public static string ApiDegeri(MakbuzTuru tur) => tur switch
    {
        MakbuzTuru.Nakit => NakitApiDegeri,
        MakbuzTuru.Cek => CekApiDegeri,
        MakbuzTuru.Senet => SenetApiDegeri,
        _ => KartApiDegeri,
    };

    /// <summary>Çok kalemli makbuzda kalem adı ("3 çek").</summary>
    public static string KalemAdi(MakbuzTuru tur) => tur switch
    {
        MakbuzTuru.Nakit => "nakit ödeme",
        MakbuzTuru.Cek => "çek",
        MakbuzTuru.Senet => "senet",
        _ => "kart ödemesi",
    };

    /// <summary>Sekmede kayıt yokken gösterilen başlık.</summary>
    public static string BosBaslik(MakbuzTuru tur) => tur switch
    {
        MakbuzTuru.Nakit => "Nakit makbuzunuz yok",
        MakbuzTuru.Cek => "Çek makbuzunuz yok",
        MakbuzTuru.Senet => "Senet makbuzunuz yok",
        _ => "Kartla ödemeniz yok",
    };

    /// <summary>Sekmede kayıt yokken gösterilen açıklama.</summary>
    public static string BosAciklama(MakbuzTuru tur) => tur switch
    {
        MakbuzTuru.Nakit => "Nakit ödemelerinizin makbuzları burada listelenir.",
        MakbuzTuru.Cek => "Verdiğiniz çeklerin makbuzları burada listelenir.",
        MakbuzTuru.Senet => "Verdiğiniz senetlerin makbuzları burada listelenir.",
        _ => "Kart ile Ödeme'den yaptığınız ödemeler burada listelenir.",
    };
}
