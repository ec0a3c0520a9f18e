// Portal API sunucusunun yerine geçen stand-in: döndürdüğü belgeler. PDF'ler kaydın kendi verisinden
// stubs/QuestPDF ile çizilir; katalog önizlemesi, banka logosu ve stok görseli boş yer tutucu PNG'dir,
// müşteri logosu küçük bir SVG'dir.
using System.IO.Compression;
using System.Net;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using ValbeLia.Core.Util;

namespace ValbeLia.PortalApi;

public static class Belgeler
{
    private const string Koyu = "#1F2937";
    private const string Soluk = "#6B7280";
    private const string Cizgi = "#D1D5DB";
    private const string BaslikZemini = "#F3F4F6";

    private sealed record Sutun(string Ad, float? Genislik = null, bool Sag = false);

    public static byte[] Fatura(Fatura f, IReadOnlyList<KalemHesabi> kalemler, Cari? cari, string? merkezAdi, bool orijinal)
    {
        string alici = $"{cari?.Unvan} ({f.CariKod})";
        var bilgiler = new List<(string, string)>
        {
            ("Fatura No", f.BelgeNo ?? $"{f.Seri}-{f.Sira}"),
            ("Tarih", Depo.Tarih(f.Tarih)),
            ("ETTN", f.Guid),
            ("Düzenleyen", f.IadeMi ? alici : FirmaBilgileri.Unvan),
            ("Alıcı", f.IadeMi ? FirmaBilgileri.Unvan : alici),
            ("Cari VD / VKN", $"{cari?.VergiDairesi} / {cari?.VergiNo}"),
            ("Cari Adresi", $"{cari?.Adres} {cari?.Ilce}/{cari?.Il}"),
        };
        if (merkezAdi is not null) bilgiler.Add(("Masraf Merkezi", $"{merkezAdi} ({f.Srmrk})"));

        var satirlar = kalemler.Select(x => new[]
        {
            x.Kalem.StokKod, x.Isim, $"{Depo.Sayi(x.Kalem.Miktar)} {x.Birim}", Depo.Tl(x.Kalem.BirimFiyat),
            x.Kalem.Iskontolar.Count == 0 ? "" : "%" + string.Join("+", x.Kalem.Iskontolar.Select(Depo.Sayi)),
            "%" + Depo.Sayi(x.KdvOrani), Depo.Tl(x.Net),
        }).ToList();
        var toplamlar = new List<(string, string)>
        {
            ("Brüt Toplam", Depo.Tl(kalemler.Sum(x => x.Brut))),
            ("İskonto", Depo.Tl(kalemler.Sum(x => x.IskontoToplam))),
            ("KDV Matrahı", Depo.Tl(kalemler.Sum(x => x.Net))),
            ("KDV", Depo.Tl(kalemler.Sum(x => x.Kdv))),
            ("Genel Toplam", Depo.Tl(kalemler.Sum(x => x.Genel))),
        };
        string baslik = f.IadeMi ? "İade Faturası" : f.Cinsi == 15 ? "Fiyat Farkı Faturası" : "Satış Faturası";
        return Ciz(orijinal ? "e-Fatura" : baslik,
            orijinal ? "GİB'e iletilen e-faturanın görüntüsü" : f.EBelgeGonderildi ? "e-Belge gönderildi" : "TASLAK — e-Belge henüz gönderilmedi",
            bilgiler,
            [new("Stok Kodu", 62), new("Ürün"), new("Miktar", 58, true), new("Birim Fiyat", 66, true),
             new("İskonto", 48, true), new("KDV", 30, true), new("Tutar", 72, true)],
            satirlar, toplamlar);
    }

    public static byte[] Makbuz(IReadOnlyList<Hareket> satirlar, Cari? cari)
    {
        var ilk = satirlar[0];
        var bilgiler = new List<(string, string)>
        {
            ("Makbuz No", $"{ilk.Seri}-{ilk.Sira}"),
            ("Tarih", Depo.Tarih(ilk.Tarih)),
            ("Cari", $"{cari?.Unvan} ({ilk.CariKod})"),
        };
        if (ilk.Srmrk is not null) bilgiler.Add(("Masraf Merkezi", ilk.Srmrk));
        if (ilk.BankaAdi is not null)
            bilgiler.Add(("Kart", $"{ilk.BankaAdi} · **** {ilk.KartSon4} · {(ilk.Taksit is > 1 ? $"{ilk.Taksit} taksit" : "Tek çekim")}"));

        var tablo = satirlar.Select(h => new[]
        {
            OdemeTuru(h.Cinsi), h.CekSenetBorclu ?? h.Aciklama ?? "", Depo.Tarih(h.CekSenetVade), Depo.Tl(h.Alacak),
        }).ToList();
        return Ciz(ilk.EvrakTip == 34 ? "Havale Makbuzu" : "Tahsilat Makbuzu", "Cari hesabınıza alacak olarak işlendi", bilgiler,
            [new("Tür", 90), new("Açıklama / Borçlu"), new("Vade", 70), new("Tutar", 80, true)],
            tablo, [("Toplam", Depo.Tl(satirlar.Sum(h => h.Alacak)))]);
    }

    public static byte[] Taslak(GelenTaslak t, Cari? cari)
    {
        var satirlar = t.Satirlar.Select(s => new[]
        {
            s.Isim, $"{Depo.Sayi(s.Miktar)} {s.Birim}", Depo.Tl(s.BirimFiyat), "%" + Depo.Sayi(s.KdvOrani),
            Depo.Tl(Depo.Yuvarla(s.Miktar * s.BirimFiyat)),
        }).ToList();
        decimal matrah = t.Satirlar.Sum(s => Depo.Yuvarla(s.Miktar * s.BirimFiyat));
        decimal genel = Depo.TaslakTutari(t);
        return Ciz(t.FaturaTuru == "IADE" ? "İade Faturası (Taslak)" : "Satış Faturası (Taslak)",
            "Muhasebeye henüz işlenmedi",
            [("Belge No", t.BelgeNo), ("Tarih", Depo.Tarih(t.BelgeTarihi)), ("UUID", t.Uuid),
             ("Düzenleyen", $"{cari?.Unvan} ({t.CariKod})"), ("Alıcı", FirmaBilgileri.Unvan), ("Döviz", t.DovizKodu)],
            [new("Açıklama"), new("Miktar", 62, true), new("Birim Fiyat", 72, true), new("KDV", 34, true), new("Tutar", 78, true)],
            satirlar,
            [("KDV Matrahı", Depo.Tl(matrah)), ("KDV", Depo.Tl(genel - matrah)), ("Genel Toplam", Depo.Tl(genel))]);
    }

    public static byte[] Katalog(Katalog k, IReadOnlyList<Urun> urunler) => Ciz(
        k.Ad, $"Sürüm {k.Versiyon}",
        [("Kategori", k.Kategori == "fabrika" ? "Fabrika kataloğu" : "Firma kataloğu"), ("Açıklama", k.Aciklama ?? "")],
        [new("Kod", 62), new("Ürün"), new("Birim", 44), new("Ambalaj", 110), new("Liste Fiyatı", 78, true), new("KDV", 34, true)],
        urunler.Select(u => new[]
        {
            u.Kod, u.Isim, u.Birim,
            u.Birim2Ad is null ? "" : $"1 {u.Birim2Ad} = {Depo.Sayi(u.Birim2Carpan ?? 0)} {u.Birim}",
            Depo.Tl(u.Fiyat), "%" + Depo.Sayi(u.KdvOrani),
        }).ToList(),
        [("Ürün sayısı", urunler.Count.ToString())]);

    private static string OdemeTuru(int? cinsi) => cinsi switch
    {
        0 => "Nakit",
        1 => "Müşteri Çeki",
        2 => "Müşteri Senedi",
        3 => "Firma Çeki",
        4 => "Firma Senedi",
        5 => "Dekont",
        19 => "Kredi Kartı",
        41 => "Firma Kredi Kartı",
        _ => "Diğer",
    };

    /// <summary>Tek tip A4 belge: başlık, bilgi satırları, tablo ve sağa yaslı toplamlar.</summary>
    private static byte[] Ciz(string baslik, string altBaslik, IReadOnlyList<(string Etiket, string Deger)> bilgiler,
        IReadOnlyList<Sutun> sutunlar, IReadOnlyList<string[]> satirlar, IReadOnlyList<(string Etiket, string Deger)> toplamlar)
    {
        QuestPDF.Settings.License = LicenseType.Community;
        string olusturma = Depo.TrSimdi.ToString("dd.MM.yyyy HH:mm");
        return Document.Create(doc => doc.Page(page =>
        {
            page.Size(PageSizes.A4);
            page.Margin(36);
            page.DefaultTextStyle(t => t.FontSize(9).FontFamily("Calibri").FontColor(Koyu));

            page.Header().Column(col =>
            {
                col.Item().Text(FirmaBilgileri.Unvan).FontSize(8).FontColor(Soluk);
                col.Item().Text(baslik).FontSize(16).Bold();
                col.Item().PaddingBottom(8).Text(altBaslik).FontColor(Soluk);
            });

            page.Content().Column(col =>
            {
                foreach (var (etiket, deger) in bilgiler)
                {
                    col.Item().Row(r =>
                    {
                        r.ConstantItem(110).Text(etiket).Bold();
                        r.RelativeItem().Text(deger);
                    });
                }

                col.Item().PaddingTop(12).Table(t =>
                {
                    t.ColumnsDefinition(c =>
                    {
                        foreach (var s in sutunlar)
                        {
                            if (s.Genislik is { } g) c.ConstantColumn(g);
                            else c.RelativeColumn();
                        }
                    });
                    t.Header(h =>
                    {
                        foreach (var s in sutunlar) Hucre(h.Cell().Background(BaslikZemini), s.Sag).Text(s.Ad).Bold();
                    });
                    foreach (var satir in satirlar)
                    {
                        for (int i = 0; i < sutunlar.Count; i++) Hucre(t.Cell(), sutunlar[i].Sag).Text(satir[i]);
                    }
                });

                col.Item().PaddingTop(8);
                foreach (var (etiket, deger) in toplamlar)
                {
                    col.Item().Row(r =>
                    {
                        r.RelativeItem().AlignRight().Text(etiket + ":").Bold();
                        r.ConstantItem(110).AlignRight().Text(deger).Bold();
                    });
                }
            });

            page.Footer().Row(r =>
            {
                r.RelativeItem().Text("Oluşturma: " + olusturma).FontSize(8).FontColor(Soluk);
                r.RelativeItem().AlignRight().Text(x =>
                {
                    x.Span("Sayfa ").FontSize(8).FontColor(Soluk);
                    x.CurrentPageNumber().FontSize(8).FontColor(Soluk);
                });
            });
        })).GeneratePdf();
    }

    private static IContainer Hucre(IContainer c, bool sag)
    {
        var h = c.BorderBottom(0.5f).BorderColor(Cizgi).PaddingVertical(3).PaddingHorizontal(4);
        return sag ? h.AlignRight() : h;
    }

    /// <summary>Müşteri logosu: unvanın baş harfleriyle küçük bir SVG.</summary>
    public static string Logo(Cari cari, string renk)
    {
        var harfler = string.Concat(cari.Unvan.Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2).Select(s => s[0]));
        var ad = WebUtility.HtmlEncode(cari.Unvan.Split(' ')[0]);
        return $"""
            <svg xmlns="http://www.w3.org/2000/svg" viewBox="0 0 240 80" width="240" height="80">
              <rect x="4" y="4" width="72" height="72" rx="14" fill="{WebUtility.HtmlEncode(renk)}"/>
              <text x="40" y="52" font-family="Arial" font-size="30" font-weight="bold" fill="#FFFFFF" text-anchor="middle">{WebUtility.HtmlEncode(harfler)}</text>
              <text x="90" y="52" font-family="Arial" font-size="28" font-weight="bold" fill="{WebUtility.HtmlEncode(renk)}">{ad}</text>
            </svg>
            """;
    }

    /// <summary>Tek renk, düz yer tutucu PNG (RGB, 8 bit).</summary>
    public static byte[] BosPng(int genislik, int yukseklik, byte r, byte g, byte b)
    {
        var ham = new MemoryStream();
        using (var z = new ZLibStream(ham, CompressionLevel.Optimal, leaveOpen: true))
        {
            var satir = new byte[1 + genislik * 3];
            for (int x = 0; x < genislik; x++) { satir[1 + x * 3] = r; satir[2 + x * 3] = g; satir[3 + x * 3] = b; }
            for (int y = 0; y < yukseklik; y++) z.Write(satir);
        }

        var png = new MemoryStream();
        png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        var ihdr = new byte[13];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr, genislik);
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), yukseklik);
        ihdr[8] = 8; // bit derinliği
        ihdr[9] = 2; // RGB
        Parca(png, "IHDR", ihdr);
        Parca(png, "IDAT", ham.ToArray());
        Parca(png, "IEND", []);
        return png.ToArray();
    }

    private static void Parca(Stream s, string tur, byte[] veri)
    {
        var bas = new byte[4];
        System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(bas, veri.Length);
        s.Write(bas);
        var turVeri = System.Text.Encoding.ASCII.GetBytes(tur).Concat(veri).ToArray();
        s.Write(turVeri);
        System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(bas, Crc32(turVeri));
        s.Write(bas);
    }

    private static uint Crc32(byte[] veri)
    {
        uint crc = 0xFFFFFFFF;
        foreach (var v in veri)
        {
            crc ^= v;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
        }
        return ~crc;
    }
}
