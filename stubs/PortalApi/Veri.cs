// Portal API sunucusunun yerine geçen stand-in: seed.json'un modeli. Dosya başlangıçta bir kez okunur,
// sonra bütün yanıtlar bu bellek içi veriden hesaplanır (sipariş, ödeme, talep gibi yazmalar buraya işlenir).
using System.Reflection;
using System.Text.Json;

namespace ValbeLia.PortalApi;

public sealed class Tohum
{
    public List<Kullanici> Kullanicilar { get; set; } = [];
    public List<Cari> Cariler { get; set; } = [];
    public List<Hareket> Hareketler { get; set; } = [];
    public List<Fatura> Faturalar { get; set; } = [];
    public List<GelenTaslak> TaslakFaturalar { get; set; } = [];
    public List<BekleyenSatir> BekleyenSiparisler { get; set; } = [];
    public List<Urun> Urunler { get; set; } = [];
    public List<Teklif> Teklifler { get; set; } = [];
    public List<Katalog> Kataloglar { get; set; } = [];
    public List<Banka> Bankalar { get; set; } = [];
    public List<BinKaydi> Binler { get; set; } = [];
    public List<Talep> Talepler { get; set; } = [];

    /// <summary>Derlemeye gömülü seed.json'u okur.</summary>
    public static Tohum Yukle()
    {
        using var akis = Assembly.GetExecutingAssembly().GetManifestResourceStream("seed.json")
            ?? throw new InvalidOperationException("seed.json derlemede yok.");
        var secenek = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };
        return JsonSerializer.Deserialize<Tohum>(akis, secenek) ?? throw new InvalidOperationException("seed.json boş.");
    }
}

public sealed class Kullanici
{
    public int Id { get; set; }
    public string KullaniciAdi { get; set; } = "";
    public string Sifre { get; set; } = "";
    public string AdSoyad { get; set; } = "";
    public string Rol { get; set; } = "musteri";
    /// <summary>Varsayılan (ödeme) cari kodu.</summary>
    public string CariKod { get; set; } = "";
    public List<string> Cariler { get; set; } = [];
    public List<GrHatti> GrHatlari { get; set; } = [];
    public List<string> EngellenenIslemler { get; set; } = [];
    /// <summary>Müşteri logosu (SVG) var mı.</summary>
    public bool Logo { get; set; }
    public string LogoRenk { get; set; } = "#1D4ED8";
}

/// <summary>Paylaşılan GR carisinde kullanıcının masraf merkezi hattı.</summary>
public sealed class GrHatti
{
    public string GrCariKod { get; set; } = "";
    public string SrmrkKodu { get; set; } = "";
    public string GosterimAdi { get; set; } = "";
}

public sealed class Cari
{
    public string Kod { get; set; } = "";
    public string Unvan { get; set; } = "";
    public string? Adres { get; set; }
    public string? Ilce { get; set; }
    public string? Il { get; set; }
    public string? VergiDairesi { get; set; }
    public string? VergiNo { get; set; }
    public string? Telefon { get; set; }
    public string? EPosta { get; set; }
    public bool Duzenlenebilir { get; set; } = true;
}

/// <summary>Cari hareketi (fatura dışı; faturaların hareketleri faturadan üretilir).</summary>
public sealed class Hareket
{
    public string CariKod { get; set; } = "";
    public string? Srmrk { get; set; }
    public DateTime Tarih { get; set; }
    public int EvrakTip { get; set; }
    public string Seri { get; set; } = "";
    public int Sira { get; set; }
    public string? BelgeNo { get; set; }
    public string? Aciklama { get; set; }
    public decimal Borc { get; set; }
    public decimal Alacak { get; set; }
    public int? Cinsi { get; set; }
    public string? FaturaGuid { get; set; }
    public bool? EBelgeGonderildi { get; set; }
    public string? CekSenetBorclu { get; set; }
    public DateTime? CekSenetVade { get; set; }
    // Makbuz listesi (kartlarim) için ek bilgiler.
    public string? BankaAdi { get; set; }
    public int? Taksit { get; set; }
    public string? KartSon4 { get; set; }
    public bool AppMakbuzu { get; set; }
}

public sealed class Fatura
{
    public string Guid { get; set; } = "";
    public string CariKod { get; set; } = "";
    public string? Srmrk { get; set; }
    /// <summary>63 = size kesilen fatura (borç), 0 = sizin kestiğiniz fatura (alacak).</summary>
    public int EvrakTip { get; set; } = 63;
    public int? Cinsi { get; set; }
    public string Seri { get; set; } = "";
    public int Sira { get; set; }
    public string? BelgeNo { get; set; }
    public DateTime Tarih { get; set; }
    public string? Aciklama { get; set; }
    public bool EBelgeGonderildi { get; set; } = true;
    public bool OrijinalVar { get; set; }
    public bool KendiPdfVar { get; set; } = true;
    public List<FaturaKalemi> Satirlar { get; set; } = [];

    public bool IadeMi => EvrakTip == 0;
}

public sealed class FaturaKalemi
{
    public string SatirGuid { get; set; } = "";
    public string StokKod { get; set; } = "";
    public decimal Miktar { get; set; }
    /// <summary>İskontosuz birim fiyat.</summary>
    public decimal BirimFiyat { get; set; }
    public List<decimal> Iskontolar { get; set; } = [];
    public decimal? KdvOrani { get; set; }
    public string? Aciklama { get; set; }
    public string? KaynakSiparisUid { get; set; }
}

/// <summary>Müşterinin kestiği, muhasebeye henüz işlenmemiş (gelen taslak) fatura.</summary>
public sealed class GelenTaslak
{
    public string Uuid { get; set; } = "";
    public string CariKod { get; set; } = "";
    public string BelgeNo { get; set; } = "";
    public DateTime BelgeTarihi { get; set; }
    public string FaturaTuru { get; set; } = "SATIS";
    public string DovizKodu { get; set; } = "TRY";
    public List<TaslakKalemi> Satirlar { get; set; } = [];
}

public sealed class TaslakKalemi
{
    public string Isim { get; set; } = "";
    public decimal Miktar { get; set; }
    public string Birim { get; set; } = "ADET";
    public decimal BirimFiyat { get; set; }
    public decimal KdvOrani { get; set; } = 20;
}

public sealed class BekleyenSatir
{
    public string Seri { get; set; } = "";
    public int Sira { get; set; }
    public int SatirNo { get; set; }
    public DateTime Tarih { get; set; }
    public string? BelgeNo { get; set; }
    public string CariKodu { get; set; } = "";
    public string StokKodu { get; set; } = "";
    public decimal Miktar { get; set; }
    public decimal TeslimMiktar { get; set; }
    /// <summary>İskontolu (net) birim fiyat, KDV hariç.</summary>
    public decimal BirimFiyat { get; set; }
    public decimal KdvOrani { get; set; }
    public Guid Uid { get; set; }
}

public sealed class Urun
{
    public string Kod { get; set; } = "";
    public string Isim { get; set; } = "";
    public string Birim { get; set; } = "ADET";
    public string? Birim2Ad { get; set; }
    public decimal? Birim2Carpan { get; set; }
    public string? Birim3Ad { get; set; }
    public decimal? Birim3Carpan { get; set; }
    /// <summary>Liste (brüt) fiyatı, KDV hariç.</summary>
    public decimal Fiyat { get; set; }
    public decimal KdvOrani { get; set; } = 20;
    public List<decimal> Iskontolar { get; set; } = [];
    /// <summary>Görsel sürümü; boşsa ürünün görseli yok.</summary>
    public string? ResimDamga { get; set; }
}

public sealed class Teklif
{
    public string Seri { get; set; } = "";
    public int Sira { get; set; }
    public string CariKod { get; set; } = "";
    public DateTime Tarih { get; set; }
    public string Durum { get; set; } = "Bekliyor";
    public List<TeklifSatiri> Satirlar { get; set; } = [];
}

public sealed class TeklifSatiri
{
    public string StokKod { get; set; } = "";
    public decimal Miktar { get; set; }
    /// <summary>Teklif edilen net birim fiyat, KDV hariç.</summary>
    public decimal BirimFiyat { get; set; }
}

public sealed class Katalog
{
    public string Id { get; set; } = "";
    public string Ad { get; set; } = "";
    public string Kategori { get; set; } = "firma";
    public string Versiyon { get; set; } = "1";
    public string? Aciklama { get; set; }
    public List<string> StokKodlari { get; set; } = [];
}

public sealed class Banka
{
    public int Id { get; set; }
    public string BankaKodu { get; set; } = "";
    public string BankaAdi { get; set; } = "";
    public string? Altyapi { get; set; }
    public bool Aktif { get; set; }
    public int MaxTaksit { get; set; } = 1;
    public bool TekCekimVarsayilan { get; set; }
    public string? TaksitNotu { get; set; }
}

public sealed class BinKaydi
{
    public string Bin { get; set; } = "";
    public string BankaKod { get; set; } = "";
    public string BankaAd { get; set; } = "";
    public string KartTipi { get; set; } = "CREDIT";
    public string Marka { get; set; } = "VISA";
    public bool TaksitYapilabilir { get; set; }
}

public sealed class Talep
{
    public long Id { get; set; }
    public int KullaniciId { get; set; }
    public string Kategori { get; set; } = "oneri";
    public string Baslik { get; set; } = "";
    /// <summary>acik / cevaplandi / cozuldu</summary>
    public string Durum { get; set; } = "acik";
    public string? CihazMeta { get; set; }
    public List<TalepMesaji> Mesajlar { get; set; } = [];
}

public sealed class TalepMesaji
{
    public long Id { get; set; }
    public bool GelistiriciMi { get; set; }
    public string Icerik { get; set; } = "";
    public DateTime Tarih { get; set; }
    /// <summary>Destek yanıtını müşteri gördü mü.</summary>
    public bool Okundu { get; set; }
}

/// <summary>3-D Secure ile başlatılmış kart ödemesi.</summary>
public sealed class KartOdemesi
{
    public string OrderId { get; set; } = "";
    public int KullaniciId { get; set; }
    public string CariKod { get; set; } = "";
    public string? Srmrk { get; set; }
    public Banka Banka { get; set; } = new();
    public decimal Tutar { get; set; }
    public int Taksit { get; set; }
    public string KartSon4 { get; set; } = "";
    public string? KartTipi { get; set; }
    public string Durum { get; set; } = "";
    public string Mesaj { get; set; } = "";
    public string? BankaAuthCode { get; set; }
    public DateTime Zaman { get; set; }
    public DateTime SonGecerlilik { get; set; }
}
