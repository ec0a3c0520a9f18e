// Portal API sunucusunun yerine geçen stand-in: bellek içi depo. Bütün yanıtlar seed.json'dan okunan bu veriden
// hesaplanır; sipariş, iptal, firma bilgisi, talep ve kart ödemesi yazmaları da buraya işlenir.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Auth;

namespace ValbeLia.PortalApi;

/// <summary>İstemciye <c>{mesaj, kod?}</c> gövdesiyle dönen hata.</summary>
public sealed class PortalHatasi(int durum, string mesaj, string? kod = null, int? etkinTavan = null) : Exception(mesaj)
{
    public int Durum { get; } = durum;
    public string? Kod { get; } = kod;
    public int? EtkinTavan { get; } = etkinTavan;
}

/// <summary>Hesaplanmış fatura kalemi (tutarlar kuruşa yuvarlı).</summary>
public sealed record KalemHesabi(FaturaKalemi Kalem, Urun? Urun, decimal Brut, decimal[] IskontoTutarlari,
    decimal Net, decimal KdvOrani, decimal Kdv, decimal Genel)
{
    public decimal IskontoToplam => Brut - Net;
    public string Isim => Urun?.Isim ?? Kalem.StokKod;
    public string Birim => Urun?.Birim ?? "ADET";
}

public sealed class Depo
{
    public const string MerkezGecersizKodu = "MERKEZ_GECERSIZ";
    public const int MakbuzEvrakTipi = 74;
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    private readonly Tohum _t;
    private readonly List<Hareket> _hareketler;
    private readonly Dictionary<string, KartOdemesi> _odemeler = new(StringComparer.Ordinal);
    private readonly Dictionary<(int, string), SiparisOlusturYanitDto> _siparisler = new();
    private readonly Dictionary<string, byte[]> _katalogPdfleri = new(StringComparer.Ordinal);

    /// <summary>İstemcilerin gönderdiği çökme raporları (POST /istemci/cokme), geliş sırasıyla.</summary>
    public System.Collections.Concurrent.ConcurrentQueue<CokmeRaporuIstek> CokmeRaporlari { get; } = new();

    public Depo(Tohum tohum)
    {
        _t = tohum;
        // Faturaların cari hareketleri faturanın kendi kalemlerinden üretilir.
        _hareketler = tohum.Hareketler.Concat(tohum.Faturalar.Select(FaturaHareketi))
            .OrderBy(h => h.Tarih).ToList();
    }

    public static DateTime TrSimdi => DateTime.SpecifyKind(DateTime.UtcNow.AddHours(3), DateTimeKind.Unspecified);

    public static decimal Yuvarla(decimal d) => Math.Round(d, 2, MidpointRounding.AwayFromZero);

    public static string Tl(decimal d) => d.ToString("N2", Tr) + " TL";

    public static string Tarih(DateTime? d) => d?.ToString("dd.MM.yyyy", Tr) ?? "";

    public static string Sayi(decimal d) => d.ToString("0.###", Tr);

    // ---------------------------------------------------------------- kullanıcı ve erişim

    public Kullanici? Kullanici(int id) => _t.Kullanicilar.FirstOrDefault(k => k.Id == id);

    public Kullanici? Giris(string? ad, string? sifre)
    {
        var k = _t.Kullanicilar.FirstOrDefault(x =>
            string.Equals(x.KullaniciAdi, ad?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (k is null || sifre is null) return null;
        return CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(k.Sifre), Encoding.UTF8.GetBytes(sifre)) ? k : null;
    }

    public static bool Engelli(Kullanici k, IslemId islem) => k.EngellenenIslemler.Contains(islem.Key());

    public static void Yetki(Kullanici k, IslemId islem)
    {
        if (Engelli(k, islem)) throw new PortalHatasi(403, "Bu işlem için yetkiniz yok.");
    }

    public Cari? Cari(string? kod) => _t.Cariler.FirstOrDefault(c => c.Kod == kod);

    public Urun? Urun(string? kod) =>
        _t.Urunler.FirstOrDefault(u => string.Equals(u.Kod, kod?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Cariye erişimi denetler. Dönen küme, GR carisinde görülebilecek masraf merkezleridir (null = tüm hareketler).
    /// </summary>
    public IReadOnlySet<string>? Erisim(Kullanici k, string kod, string? srmrk)
    {
        srmrk = string.IsNullOrWhiteSpace(srmrk) ? null : srmrk.Trim();
        if (k.Cariler.Contains(kod))
        {
            if (srmrk is not null)
                throw new PortalHatasi(400, "Bu cari hesabın seçilen masraf merkezi yok.", MerkezGecersizKodu);
            return null;
        }

        var hatlar = k.GrHatlari.Where(h => h.GrCariKod == kod).Select(h => h.SrmrkKodu).ToHashSet();
        if (hatlar.Count > 0)
        {
            Yetki(k, IslemId.Gr);
            if (srmrk is null) return hatlar;
            if (!hatlar.Contains(srmrk))
                throw new PortalHatasi(400, "Bu masraf merkezi hesabınıza bağlı değil.", MerkezGecersizKodu);
            return new HashSet<string> { srmrk };
        }

        bool varMi = Cari(kod) is not null || _t.Kullanicilar.Any(x => x.GrHatlari.Any(h => h.GrCariKod == kod));
        throw varMi
            ? new PortalHatasi(403, "Bu cari hesaba erişim yetkiniz yok.")
            : new PortalHatasi(404, "Cari hesap bulunamadı.");
    }

    /// <summary>Kayıt bu kullanıcının carisine (GR ise kendi merkezine) mi ait.</summary>
    private static bool Sahibi(Kullanici k, string cariKod, string? srmrk) =>
        k.Cariler.Contains(cariKod)
        || (!Engelli(k, IslemId.Gr) && k.GrHatlari.Any(h => h.GrCariKod == cariKod && h.SrmrkKodu == srmrk));

    // ---------------------------------------------------------------- cari hareketleri

    private IEnumerable<Hareket> Hareketler(string kod, IReadOnlySet<string>? merkezler) =>
        _hareketler.Where(h => h.CariKod == kod && (merkezler is null || (h.Srmrk is not null && merkezler.Contains(h.Srmrk))));

    private static bool IrsaliyeMi(Hareket h) => h.EvrakTip is 13 or 901;

    public decimal Bakiye(string kod, IReadOnlySet<string>? merkezler, bool irsaliyeDahil) =>
        Hareketler(kod, merkezler).Where(h => irsaliyeDahil || !IrsaliyeMi(h)).Sum(h => h.Borc - h.Alacak);

    public List<MusteriCariDto> Carilerim(Kullanici k)
    {
        bool irsaliye = !Engelli(k, IslemId.BekleyenIrsaliye);
        return k.Cariler.Select(kod => new MusteriCariDto(kod, Cari(kod)?.Unvan, Bakiye(kod, null, irsaliye))).ToList();
    }

    public List<GrHesapDto> GrHesaplarim(Kullanici k)
    {
        bool irsaliye = !Engelli(k, IslemId.BekleyenIrsaliye);
        return k.GrHatlari.Select(h =>
        {
            var satirlar = Hareketler(h.GrCariKod, new HashSet<string> { h.SrmrkKodu })
                .Where(x => irsaliye || !IrsaliyeMi(x)).ToList();
            decimal borc = satirlar.Sum(x => x.Borc), alacak = satirlar.Sum(x => x.Alacak);
            return new GrHesapDto(h.GrCariKod, h.SrmrkKodu, h.GosterimAdi, borc, alacak, borc - alacak);
        }).ToList();
    }

    /// <summary>Ekstre: yürüyen bakiyeyle, en yeni hareket başta.</summary>
    public List<HareketDto> Ekstre(Kullanici k, string kod, bool? bekleyenIrsaliyeler, string? srmrk)
    {
        var merkezler = Erisim(k, kod, srmrk);
        bool irsaliye = bekleyenIrsaliyeler == true && !Engelli(k, IslemId.BekleyenIrsaliye);
        decimal bakiye = 0m;
        var liste = new List<HareketDto>();
        foreach (var h in Hareketler(kod, merkezler).Where(h => irsaliye || !IrsaliyeMi(h)))
        {
            bakiye += h.Borc - h.Alacak;
            liste.Add(Dto(h, h.EvrakTip, bakiye));
        }
        liste.Reverse();
        return liste;
    }

    /// <summary>Bir belgenin detay satırları; makbuz (1/34) kalemleri yalnız evrak tipi 74 ile sorulunca döner.</summary>
    public List<HareketDto> HareketDetay(Kullanici k, string kod, int evrakTip, int sira, string? seri, string? srmrk)
    {
        var merkezler = Erisim(k, kod, srmrk);
        seri = seri?.Trim() ?? "";
        return Hareketler(kod, merkezler)
            .Where(h => h.Sira == sira && string.Equals(h.Seri.Trim(), seri, StringComparison.OrdinalIgnoreCase))
            .Where(h => evrakTip == MakbuzEvrakTipi ? h.EvrakTip is 1 or 34 : h.EvrakTip == evrakTip && h.EvrakTip is not (1 or 34))
            .Select(h => Dto(h, evrakTip, null))
            .ToList();
    }

    private static HareketDto Dto(Hareket h, int evrakTip, decimal? bakiye) => new(
        h.Tarih, evrakTip, h.Seri, h.Sira, h.BelgeNo ?? "", h.Aciklama ?? "",
        h.Borc != 0 ? h.Borc : h.Alacak, h.Alacak > h.Borc ? 1 : 0, h.FaturaGuid!, h.Cinsi,
        h.Borc, h.Alacak, bakiye, h.EBelgeGonderildi, h.CekSenetBorclu!, h.CekSenetVade);

    /// <summary>Makbuz (1 tahsilat / 34 havale) satırları; kullanıcının carilerinde aranır.</summary>
    public List<Hareket> Makbuz(Kullanici k, int evrakTip, string? seri, int sira, string? cariKod = null)
    {
        seri = seri?.Trim() ?? "";
        var satirlar = _hareketler
            .Where(h => h.EvrakTip == evrakTip && h.Sira == sira
                        && string.Equals(h.Seri.Trim(), seri, StringComparison.OrdinalIgnoreCase)
                        && (cariKod is null || h.CariKod == cariKod)
                        && Sahibi(k, h.CariKod, h.Srmrk))
            .ToList();
        if (evrakTip is not (1 or 34) || satirlar.Count == 0 || seri.Equals("X", StringComparison.OrdinalIgnoreCase))
            throw new PortalHatasi(404, "Makbuz bulunamadı.");
        return satirlar;
    }

    // ---------------------------------------------------------------- faturalar

    private Hareket FaturaHareketi(Fatura f)
    {
        decimal toplam = FaturaKalemleri(f).Sum(x => x.Genel);
        return new Hareket
        {
            CariKod = f.CariKod, Srmrk = f.Srmrk, Tarih = f.Tarih, EvrakTip = f.EvrakTip, Seri = f.Seri, Sira = f.Sira,
            BelgeNo = f.BelgeNo, Aciklama = f.Aciklama ?? (f.IadeMi ? "İade faturası" : "Satış faturası"),
            Borc = f.IadeMi ? 0 : toplam, Alacak = f.IadeMi ? toplam : 0, Cinsi = f.Cinsi,
            FaturaGuid = f.Guid, EBelgeGonderildi = f.EBelgeGonderildi,
        };
    }

    public List<KalemHesabi> FaturaKalemleri(Fatura f) => f.Satirlar.Select(s =>
    {
        var urun = Urun(s.StokKod);
        decimal brut = Yuvarla(s.Miktar * s.BirimFiyat), kalan = brut;
        var isk = new decimal[4];
        for (int i = 0; i < Math.Min(4, s.Iskontolar.Count); i++)
        {
            isk[i] = Yuvarla(kalan * s.Iskontolar[i] / 100m);
            kalan -= isk[i];
        }
        decimal kdvOrani = s.KdvOrani ?? urun?.KdvOrani ?? 20m;
        decimal kdv = Yuvarla(kalan * kdvOrani / 100m);
        return new KalemHesabi(s, urun, brut, isk, kalan, kdvOrani, kdv, kalan + kdv);
    }).ToList();

    public Fatura Fatura(Kullanici k, string? guid)
    {
        var f = _t.Faturalar.FirstOrDefault(x => string.Equals(x.Guid, guid?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (f is null || !Sahibi(k, f.CariKod, f.Srmrk)) throw new PortalHatasi(404, "Fatura bulunamadı.");
        Yetki(k, IslemId.Cari);
        return f;
    }

    public FaturaSatirlarResponseDto FaturaSatirlari(Kullanici k, string? guid)
    {
        var f = Fatura(k, guid);
        var kalemler = FaturaKalemleri(f);
        int satirEvrakTipi = f.IadeMi ? 3 : 4;
        var satirlar = kalemler.Select(x =>
        {
            decimal Oran(int i) => i < x.Kalem.Iskontolar.Count ? x.Kalem.Iskontolar[i] : 0m;
            return new FaturaSatirDto(x.Kalem.SatirGuid, satirEvrakTipi, x.Kalem.StokKod, x.Isim, x.Kalem.Miktar, x.Birim,
                x.Kalem.BirimFiyat, x.Brut, x.IskontoToplam, x.Net, x.Genel, Oran(0), Oran(1), Oran(2), Oran(3),
                x.IskontoTutarlari[0], x.IskontoTutarlari[1], x.IskontoTutarlari[2], x.IskontoTutarlari[3],
                x.KdvOrani, x.Kdv, x.Kalem.Aciklama ?? "", "0015", x.Urun?.ResimDamga);
        }).ToList();
        var hat = f.Srmrk is null ? null : _t.Kullanicilar.SelectMany(u => u.GrHatlari)
            .FirstOrDefault(h => h.GrCariKod == f.CariKod && h.SrmrkKodu == f.Srmrk);
        return new FaturaSatirlarResponseDto(satirlar.Count, kalemler.Sum(x => x.Brut), kalemler.Sum(x => x.Kdv),
            kalemler.Sum(x => x.Genel), satirlar, f.OrijinalVar, f.KendiPdfVar, f.CariKod, Cari(f.CariKod)?.Unvan,
            f.Srmrk, hat?.GosterimAdi);
    }

    public List<TaslakFaturaDto> TaslakFaturalar(Kullanici k) => _t.TaslakFaturalar
        .Where(x => k.Cariler.Contains(x.CariKod))
        .OrderByDescending(x => x.BelgeTarihi)
        .Select(x => new TaslakFaturaDto(x.CariKod, x.Uuid, x.BelgeNo, x.BelgeTarihi, x.FaturaTuru, TaslakTutari(x), x.DovizKodu))
        .ToList();

    public static decimal TaslakTutari(GelenTaslak x) =>
        x.Satirlar.Sum(s => Yuvarla(s.Miktar * s.BirimFiyat) + Yuvarla(Yuvarla(s.Miktar * s.BirimFiyat) * s.KdvOrani / 100m));

    public GelenTaslak TaslakFatura(Kullanici k, string? uuid) =>
        _t.TaslakFaturalar.FirstOrDefault(x => string.Equals(x.Uuid, uuid?.Trim(), StringComparison.OrdinalIgnoreCase)
                                               && k.Cariler.Contains(x.CariKod))
        ?? throw new PortalHatasi(404, "Taslak fatura bulunamadı.");

    public List<StokHareketDto> StokHareketleri(Kullanici k, string? stokKod, int? limit)
    {
        var liste = _t.Faturalar
            .Where(f => f.Cinsi != 15 && Sahibi(k, f.CariKod, f.Srmrk))
            .OrderByDescending(f => f.Tarih)
            .SelectMany(f => FaturaKalemleri(f).Select(x => new StokHareketDto(
                x.Kalem.SatirGuid, f.Tarih, f.IadeMi ? 3 : 4, f.IadeMi ? 0 : 1, f.Seri, f.Sira, f.BelgeNo ?? "",
                x.Kalem.Aciklama ?? "", x.Kalem.Miktar, x.Birim, x.Brut, x.Kalem.BirimFiyat,
                x.Kalem.Iskontolar.ElementAtOrDefault(0), x.Kalem.Iskontolar.ElementAtOrDefault(1),
                x.Kalem.Iskontolar.ElementAtOrDefault(2), x.Genel, x.Kalem.StokKod, x.Isim,
                x.Kalem.KaynakSiparisUid!, f.IadeMi)))
            .Where(s => string.IsNullOrWhiteSpace(stokKod) || string.Equals(s.StokKod, stokKod.Trim(), StringComparison.OrdinalIgnoreCase));
        return (limit is > 0 ? liste.Take(limit.Value) : liste).ToList();
    }

    // ---------------------------------------------------------------- ürünler, siparişler, teklifler

    public static decimal NetFiyat(Urun u) =>
        Yuvarla(u.Iskontolar.Aggregate(u.Fiyat, (f, o) => f * (1 - o / 100m)));

    public UrunListeDto Urunlerim()
    {
        var ogeler = _t.Urunler.Select(u => new UrunDto(u.Kod, u.Isim, u.Birim, u.Birim2Ad, u.Birim2Carpan, u.Birim3Ad, u.Birim3Carpan)).ToList();
        var ozet = SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("|", ogeler)));
        return new UrunListeDto(Convert.ToHexString(ozet)[..12].ToLowerInvariant(), ogeler);
    }

    public UrunFiyatDto UrunFiyati(string? stokKod)
    {
        var u = Urun(stokKod) ?? throw new PortalHatasi(404, "Ürün bulunamadı.");
        return new UrunFiyatDto(u.Kod, u.Isim, u.Birim, NetFiyat(u), u.KdvOrani, u.Fiyat, u.Iskontolar,
            u.Birim2Ad, u.Birim2Carpan, u.Birim3Ad, u.Birim3Carpan);
    }

    public List<BekleyenSiparisDto> BekleyenSiparisler(Kullanici k) => _t.BekleyenSiparisler
        .Where(s => k.Cariler.Contains(s.CariKodu))
        .OrderByDescending(s => s.Tarih).ThenBy(s => s.Sira).ThenBy(s => s.SatirNo)
        .Select(s =>
        {
            var u = Urun(s.StokKodu);
            decimal acik = Math.Max(0m, s.Miktar - s.TeslimMiktar);
            decimal acikTutar = Yuvarla(acik * s.BirimFiyat * (1 + s.KdvOrani / 100m));
            return new BekleyenSiparisDto(s.Seri, s.Sira, s.SatirNo, s.Tarih, s.BelgeNo, s.CariKodu, Cari(s.CariKodu)?.Unvan,
                s.StokKodu, u?.Isim, u?.Birim, s.Miktar, s.TeslimMiktar, acik, s.BirimFiyat, s.KdvOrani, acikTutar, s.Uid);
        }).ToList();

    public SiparisIptalYanitDto SiparisIptal(Kullanici k, SiparisIptalIstekDto? istek)
    {
        if (istek?.Satirlar is not { Count: > 0 } istenen) throw new PortalHatasi(400, "İptal edilecek satır yok.");
        var bulunan = new List<BekleyenSatir>();
        foreach (var r in istenen)
        {
            var s = _t.BekleyenSiparisler.FirstOrDefault(x => k.Cariler.Contains(x.CariKodu) && x.Sira == r.Sira
                && x.SatirNo == r.SatirNo && string.Equals(x.Seri, r.Seri?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (s is null || (r.Uid is { } uid && uid != Guid.Empty && uid != s.Uid))
                throw new PortalHatasi(409, "Sipariş satırı değişmiş ya da artık bekleyen siparişlerde değil. Listeyi yenileyin.");
            bulunan.Add(s);
        }
        foreach (var s in bulunan.Distinct()) _t.BekleyenSiparisler.Remove(s);
        return new SiparisIptalYanitDto(bulunan.Distinct().Count());
    }

    public SiparisOlusturYanitDto SiparisOlustur(Kullanici k, SiparisOlusturIstekDto? istek)
    {
        if (string.IsNullOrWhiteSpace(istek?.IstekKimligi)) throw new PortalHatasi(400, "İstek kimliği eksik.");
        if (_siparisler.TryGetValue((k.Id, istek.IstekKimligi), out var onceki)) return onceki;
        if (istek.Satirlar is not { Count: > 0 }) throw new PortalHatasi(400, "Siparişte satır yok.");

        var satirlar = istek.Satirlar.Select(s =>
        {
            if (s.Miktar <= 0) throw new PortalHatasi(400, "Miktar sıfırdan büyük olmalı.");
            return (Urun: Urun(s.StokKod) ?? throw new PortalHatasi(400, $"Ürün bulunamadı: {s.StokKod}"), s.Miktar);
        }).ToList();

        const string seri = "WEB";
        int sira = _t.BekleyenSiparisler.Where(s => s.Seri == seri).Select(s => s.Sira)
            .Concat(_siparisler.Values.Select(s => s.Sira ?? 0)).DefaultIfEmpty(7000).Max() + 1;
        var tarih = TrSimdi.Date;
        decimal genel = 0m;
        for (int i = 0; i < satirlar.Count; i++)
        {
            var (u, miktar) = satirlar[i];
            var net = NetFiyat(u);
            genel += Yuvarla(miktar * net * (1 + u.KdvOrani / 100m));
            _t.BekleyenSiparisler.Add(new BekleyenSatir
            {
                Seri = seri, Sira = sira, SatirNo = i, Tarih = tarih, BelgeNo = $"{seri}{sira:D6}", CariKodu = k.CariKod,
                StokKodu = u.Kod, Miktar = miktar, BirimFiyat = net, KdvOrani = u.KdvOrani, Uid = Guid.NewGuid(),
            });
        }
        var yanit = new SiparisOlusturYanitDto(seri, sira, satirlar.Count, genel);
        _siparisler[(k.Id, istek.IstekKimligi)] = yanit;
        return yanit;
    }

    private decimal TeklifToplami(Teklif t) =>
        t.Satirlar.Sum(s => Yuvarla(s.Miktar * s.BirimFiyat * (1 + (Urun(s.StokKod)?.KdvOrani ?? 20m) / 100m)));

    private TeklifDto TeklifOzeti(Teklif t) => new(t.Seri, t.Sira, t.Tarih, t.Satirlar.Count, TeklifToplami(t), t.Durum);

    public List<TeklifDto> Tekliflerim(Kullanici k) => _t.Teklifler
        .Where(t => k.Cariler.Contains(t.CariKod)).OrderByDescending(t => t.Tarih).Select(TeklifOzeti).ToList();

    public TeklifKalemlerDto TeklifKalemleri(Kullanici k, string seri, int sira)
    {
        var t = _t.Teklifler.FirstOrDefault(x => k.Cariler.Contains(x.CariKod) && x.Sira == sira
                                                 && string.Equals(x.Seri, seri.Trim(), StringComparison.OrdinalIgnoreCase))
                ?? throw new PortalHatasi(404, "Teklif bulunamadı.");
        return new TeklifKalemlerDto(TeklifOzeti(t), t.Satirlar.Select(s =>
        {
            var u = Urun(s.StokKod);
            return new TeklifKalemDto(s.StokKod, u?.Isim ?? s.StokKod, s.Miktar, u?.Birim ?? "ADET", s.BirimFiyat, Yuvarla(s.Miktar * s.BirimFiyat));
        }).ToList());
    }

    // ---------------------------------------------------------------- firma, katalog

    public FirmaBilgisiDto Firma(Kullanici k)
    {
        var c = Cari(k.CariKod) ?? throw new PortalHatasi(404, "Firma bilgisi bulunamadı.");
        return new FirmaBilgisiDto(c.Kod, c.Unvan, c.Adres, c.Ilce, c.Il, c.VergiDairesi, c.VergiNo, c.Telefon, c.EPosta, c.Duzenlenebilir);
    }

    public FirmaBilgisiDto FirmaGuncelle(Kullanici k, FirmaBilgisiGuncelleDto? d)
    {
        var c = Cari(k.CariKod) ?? throw new PortalHatasi(404, "Firma bilgisi bulunamadı.");
        if (!c.Duzenlenebilir) throw new PortalHatasi(403, "Firma bilgileriniz bu hesaptan değiştirilemez.");
        if (string.IsNullOrWhiteSpace(d?.Adres) || string.IsNullOrWhiteSpace(d.Ilce))
            throw new PortalHatasi(400, "Adres ve ilçe boş olamaz.");
        c.Adres = d.Adres.Trim();
        c.Ilce = d.Ilce.Trim();
        c.Telefon = d.Telefon?.Trim();
        return Firma(k);
    }

    public List<Katalog> Kataloglar => _t.Kataloglar;

    public Katalog Katalog(string id) =>
        _t.Kataloglar.FirstOrDefault(x => x.Id == id) ?? throw new PortalHatasi(404, "Katalog bulunamadı.");

    /// <summary>Katalog PDF'i sürüm başına bir kez çizilir; boyutu listede gerçek dosyayla aynı olsun diye.</summary>
    public byte[] KatalogPdf(Katalog x)
    {
        var anahtar = x.Id + "@" + x.Versiyon;
        if (!_katalogPdfleri.TryGetValue(anahtar, out var pdf))
            _katalogPdfleri[anahtar] = pdf = Belgeler.Katalog(x, x.StokKodlari.Select(Urun).OfType<Urun>().ToList());
        return pdf;
    }

    // ---------------------------------------------------------------- POS

    public List<Banka> Bankalar => _t.Bankalar;

    public BinKaydi? Bin(string? onEk) =>
        onEk is { Length: >= 6 } ? _t.Binler.FirstOrDefault(b => onEk.StartsWith(b.Bin, StringComparison.Ordinal) || b.Bin.StartsWith(onEk, StringComparison.Ordinal)) : null;

    public KartOdemesi OdemeBaslat(Kullanici k, PosOdemeBaslatIstekDto? d)
    {
        Yetki(k, IslemId.KartTahsilat);
        if (d is null) throw new PortalHatasi(400, "Ödeme isteği okunamadı.");
        var banka = _t.Bankalar.FirstOrDefault(b => b.Id == d.BankaPosAyarId && b.Aktif)
                    ?? throw new PortalHatasi(400, "Seçilen ödeme altyapısı kullanılamıyor.");
        if (d.Tutar <= 0) throw new PortalHatasi(400, "Tutar sıfırdan büyük olmalı.");
        if (d.Tutar > 1_000_000m) throw new PortalHatasi(400, "Tutar üst sınırı aşıyor.");

        var cariKod = string.IsNullOrWhiteSpace(d.CariKod) ? k.CariKod : d.CariKod.Trim();
        string? srmrk = null;
        if (!k.Cariler.Contains(cariKod))
        {
            var hat = k.GrHatlari.FirstOrDefault(h => h.GrCariKod == cariKod) ?? throw new PortalHatasi(403, "Bu cari hesaba ödeme yapamazsınız.");
            Yetki(k, IslemId.Gr);
            srmrk = hat.SrmrkKodu;
        }

        var pan = new string((d.Pan ?? "").Where(char.IsDigit).ToArray());
        if (pan.Length is < 13 or > 19 || !Luhn(pan)) throw new PortalHatasi(400, "Kart numarası geçersiz.");
        if (d.Expiry is not { Length: 4 } skt || !int.TryParse(skt[..2], out var ay) || !int.TryParse(skt[2..], out var yil)
            || ay is < 1 or > 12 || new DateTime(2000 + yil, ay, 1).AddMonths(1) <= TrSimdi)
            throw new PortalHatasi(400, "Kartın son kullanma tarihi geçersiz.");
        if (d.Cvv2 is not { Length: 3 or 4 } cvv || !cvv.All(char.IsDigit)) throw new PortalHatasi(400, "Güvenlik kodu (CVV) geçersiz.");

        var bin = Bin(pan[..8]);
        int tavan = bin is { TaksitYapilabilir: true } && bin.BankaKod == banka.BankaKodu ? Math.Max(1, banka.MaxTaksit) : 1;
        if (d.Taksit < 1) throw new PortalHatasi(400, "Taksit sayısı geçersiz.");
        if (d.Taksit > tavan)
            throw new PortalHatasi(422, tavan == 1
                ? "Bu kartla yalnız tek çekim yapılabilir."
                : $"Bu kartla en fazla {tavan} taksit yapılabilir.", "taksit_tavani", tavan);

        var simdi = TrSimdi;
        var odeme = new KartOdemesi
        {
            OrderId = $"VB{simdi:yyMMddHHmmss}{RandomNumberGenerator.GetHexString(6)}",
            KullaniciId = k.Id, CariKod = cariKod, Srmrk = srmrk, Banka = banka, Tutar = d.Tutar, Taksit = d.Taksit,
            KartSon4 = pan[^4..], KartTipi = bin?.KartTipi, Durum = ValbeLia.Core.Models.PosDurum.Bekliyor3D,
            Mesaj = "Banka doğrulaması bekleniyor.", Zaman = simdi, SonGecerlilik = simdi.AddMinutes(15),
        };
        _odemeler[odeme.OrderId] = odeme;
        return odeme;
    }

    private static bool Luhn(string rakamlar)
    {
        int toplam = 0;
        for (int i = 0; i < rakamlar.Length; i++)
        {
            int r = rakamlar[rakamlar.Length - 1 - i] - '0';
            if (i % 2 == 1) { r *= 2; if (r > 9) r -= 9; }
            toplam += r;
        }
        return toplam % 10 == 0;
    }

    /// <summary>Ödeme; süresi dolmuş bekleyen ödeme zaman aşımına düşer.</summary>
    public KartOdemesi? Odeme(string orderId)
    {
        if (!_odemeler.TryGetValue(orderId, out var o)) return null;
        if (o.Durum == ValbeLia.Core.Models.PosDurum.Bekliyor3D && TrSimdi > o.SonGecerlilik)
        {
            o.Durum = ValbeLia.Core.Models.PosDurum.Timeout;
            o.Mesaj = "Banka doğrulaması süresinde tamamlanmadı.";
        }
        return o;
    }

    /// <summary>Banka sayfasının kararı: onayda makbuz ve cari hareketi eklenir, bakiye düşer.</summary>
    public void OdemeSonucu(KartOdemesi o, bool onay)
    {
        if (o.Durum != ValbeLia.Core.Models.PosDurum.Bekliyor3D) return;
        o.Zaman = TrSimdi;
        if (!onay)
        {
            o.Durum = ValbeLia.Core.Models.PosDurum.Reddedildi;
            o.Mesaj = "Banka işlemi reddetti.";
            return;
        }
        o.Durum = ValbeLia.Core.Models.PosDurum.Basarili;
        o.Mesaj = "";
        o.BankaAuthCode = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
        const string seri = "KK";
        int sira = _hareketler.Where(h => h.EvrakTip == 1 && h.Seri == seri).Select(h => h.Sira).DefaultIfEmpty(1000).Max() + 1;
        _hareketler.Add(new Hareket
        {
            CariKod = o.CariKod, Srmrk = o.Srmrk, Tarih = o.Zaman, EvrakTip = 1, Seri = seri, Sira = sira,
            BelgeNo = o.OrderId, Aciklama = $"Kredi kartı tahsilatı ({o.Banka.BankaAdi}, onay {o.BankaAuthCode})",
            Alacak = o.Tutar, Cinsi = 19, BankaAdi = o.Banka.BankaAdi, Taksit = o.Taksit, KartSon4 = o.KartSon4, AppMakbuzu = true,
        });
    }

    /// <summary>Makbuz türünün <c>tip</c> değeri (kart, nakit, cek, senet) → cari hareketinin cinsi.</summary>
    private static string? MakbuzTuru(int? cinsi) => cinsi switch
    {
        19 or 41 => "kart",
        0 => "nakit",
        1 or 3 => "cek",
        2 or 4 => "senet",
        _ => null,
    };

    public MusteriKartOdemeListeDto Makbuzlarim(Kullanici k, int sayfa, int sayfaBoyut, string? tip)
    {
        tip = string.IsNullOrWhiteSpace(tip) ? "kart" : tip.Trim().ToLowerInvariant();
        if (tip is not ("kart" or "nakit" or "cek" or "senet")) throw new PortalHatasi(400, "Makbuz türü tanınmıyor.");
        var makbuzlar = _hareketler
            .Where(h => h.EvrakTip == 1 && Sahibi(k, h.CariKod, h.Srmrk))
            .GroupBy(h => (h.CariKod, h.Seri, h.Sira))
            .Where(g => MakbuzTuru(g.First().Cinsi) == tip)
            .OrderByDescending(g => g.First().Tarih)
            .ToList();
        sayfa = Math.Max(1, sayfa);
        sayfaBoyut = sayfaBoyut is > 0 and <= 200 ? sayfaBoyut : 50;
        var kayitlar = makbuzlar.Skip((sayfa - 1) * sayfaBoyut).Take(sayfaBoyut).Select(g =>
        {
            var h = g.First();
            return new MusteriKartOdemeDto(h.Seri, h.Sira, h.Tarih, h.CariKod, h.BankaAdi, g.Sum(x => x.Alacak),
                h.Taksit ?? 1, h.Aciklama, g.Count(), h.AppMakbuzu, h.KartSon4);
        }).ToList();
        return new MusteriKartOdemeListeDto(makbuzlar.Count, makbuzlar.Sum(g => g.Sum(x => x.Alacak)), kayitlar);
    }

    // ---------------------------------------------------------------- geri bildirim

    private static GeriBildirimOzetDto Ozet(Talep t)
    {
        var son = t.Mesajlar.LastOrDefault();
        var onizleme = son?.Icerik is { Length: > 80 } uzun ? uzun[..80] + "…" : son?.Icerik;
        return new GeriBildirimOzetDto(t.Id, t.Kategori, t.Baslik, t.Durum, onizleme, son is null ? null : Iso(son.Tarih),
            t.Mesajlar.Count(m => m.GelistiriciMi && !m.Okundu));
    }

    private static string Iso(DateTime utc) => DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToString("O", CultureInfo.InvariantCulture);

    public List<GeriBildirimOzetDto> Taleplerim(Kullanici k) => _t.Talepler
        .Where(t => t.KullaniciId == k.Id)
        .OrderByDescending(t => t.Mesajlar.Select(m => m.Tarih).DefaultIfEmpty().Max())
        .Select(Ozet).ToList();

    public int Okunmamis(Kullanici k) =>
        _t.Talepler.Count(t => t.KullaniciId == k.Id && t.Mesajlar.Any(m => m.GelistiriciMi && !m.Okundu));

    private Talep Talep(Kullanici k, long id) =>
        _t.Talepler.FirstOrDefault(t => t.Id == id && t.KullaniciId == k.Id) ?? throw new PortalHatasi(404, "Talep bulunamadı.");

    /// <summary>Talebin ayrıntısı; destek yanıtları okundu sayılır.</summary>
    public GeriBildirimDetayDto TalepDetay(Kullanici k, long id)
    {
        var t = Talep(k, id);
        var dto = new GeriBildirimDetayDto(t.Id, t.Kategori, t.Baslik, t.Durum,
            t.Mesajlar.Select(m => new GeriBildirimMesajDto(m.Id, m.GelistiriciMi, m.Icerik, Iso(m.Tarih))).ToList());
        foreach (var m in t.Mesajlar) m.Okundu = true;
        return dto;
    }

    private long SonrakiMesajId() => _t.Talepler.SelectMany(t => t.Mesajlar).Select(m => m.Id).DefaultIfEmpty(0).Max() + 1;

    /// <summary>Yeni talep; başlık içeriğin ilk satırından çıkar.</summary>
    public long TalepOlustur(Kullanici k, GeriBildirimOlusturIstekDto? d)
    {
        var icerik = d?.Icerik?.Trim();
        if (string.IsNullOrEmpty(icerik)) throw new PortalHatasi(400, "Mesaj boş olamaz.");
        var kategori = d!.Kategori?.Trim().ToLowerInvariant() is "oneri" or "sikayet" or "hata" ? d.Kategori.Trim().ToLowerInvariant() : "oneri";
        var ilkSatir = icerik.Split('\n')[0].Trim();
        var simdi = DateTime.UtcNow;
        var t = new Talep
        {
            Id = _t.Talepler.Select(x => x.Id).DefaultIfEmpty(100).Max() + 1,
            KullaniciId = k.Id, Kategori = kategori, Durum = "acik", CihazMeta = d.CihazMeta,
            Baslik = ilkSatir.Length > 60 ? ilkSatir[..60].TrimEnd() + "…" : ilkSatir,
        };
        t.Mesajlar.Add(new TalepMesaji { Id = SonrakiMesajId(), Icerik = icerik, Tarih = simdi, Okundu = true });
        _t.Talepler.Add(t);
        return t.Id;
    }

    public void MesajEkle(Kullanici k, long id, GeriBildirimMesajIstekDto? d)
    {
        var t = Talep(k, id);
        if (t.Durum == "cozuldu") throw new PortalHatasi(409, "Bu talep çözüldü; yeni mesaj eklenemiyor.");
        var icerik = d?.Icerik?.Trim();
        if (string.IsNullOrEmpty(icerik)) throw new PortalHatasi(400, "Mesaj boş olamaz.");
        t.Mesajlar.Add(new TalepMesaji { Id = SonrakiMesajId(), Icerik = icerik, Tarih = DateTime.UtcNow, Okundu = true });
        t.Durum = "acik";
    }
}
