// Portal API sunucusunun yerine geçen stand-in (gerçek portal sunucusu elde yok): IPortalApi, IPortalPosApi ve
// IPortalYazmaApi'nin 36 ucu, adlı istemcilerin düz dosyaları ve 3-D Secure banka sayfasının benzeri.
// Yalnız loopback'te dinler; veriler seed.json'dan belleğe okunur ve her yanıt bu veriden hesaplanır.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Auth;
using PosDurum = ValbeLia.Core.Models.PosDurum;

namespace ValbeLia.PortalApi;

/// <summary>Sunucu ayarları (appsettings.json'da aynı adlarla, en üst düzeyde).</summary>
public sealed class PortalAyarlari
{
    /// <summary><c>X-Api-Key</c> başlığında beklenen uygulama anahtarı.</summary>
    public string ApiKey { get; set; } = "valbelia-yerel-anahtar";
    /// <summary><c>X-App-Version</c> bunun altındaysa 426 döner; boşsa denetim yok.</summary>
    public string? MinSurum { get; set; }
    public string GuncellemeUrl { get; set; } = "https://indir.valbelia.com.tr/masaustu";
    /// <summary>Jeton imzasının HMAC anahtarı.</summary>
    public string TokenAnahtari { get; set; } = "yerel-portal-jeton-anahtari-degistirin";
    public int TokenSuresiSaat { get; set; } = 12;
}

/// <summary>Hata gövdesi: <c>{mesaj, kod?, etkinTavan?}</c>.</summary>
public sealed record HataYaniti(
    string Mesaj,
    [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] string? Kod = null,
    [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] int? EtkinTavan = null);

public static class PortalSunucusu
{
    private const string KullaniciAnahtari = "portal.kullanici";

    public static async Task Main(string[] args)
    {
        var app = Olustur(args, null, null);
        await app.RunAsync();
    }

    /// <summary>
    /// Sunucuyu kurar ve verilen loopback adresinde başlatır (ör. <c>http://127.0.0.1:0</c>; gerçek adres
    /// <c>app.Urls</c>'te). appsettings.json okunmaz: ayarlar varsayılanlardır, <paramref name="ayarla"/> değiştirir.
    /// </summary>
    public static async Task<WebApplication> BaslatAsync(string url, Action<PortalAyarlari>? ayarla = null, CancellationToken ct = default)
    {
        var app = Olustur(null, url, ayarla);
        await app.StartAsync(ct);
        return app;
    }

    private static WebApplication Olustur(string[]? args, string? url, Action<PortalAyarlari>? ayarla)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args ?? [],
        });
        var ayarlar = new PortalAyarlari();
        if (args is not null)
            builder.Configuration.Bind(ayarlar);
        else
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
        ayarla?.Invoke(ayarlar);

        url ??= builder.Configuration["Urls"] ?? "http://127.0.0.1:5080";
        foreach (var adres in url.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            if (!Uri.TryCreate(adres, UriKind.Absolute, out var u) || !(u.IsLoopback || u.Host == "127.0.0.1"))
                throw new InvalidOperationException($"Portal stand-in yalnız loopback'te dinler: {adres}");
        }
        builder.WebHost.UseUrls(url);

        builder.Services.AddSingleton(ayarlar);
        builder.Services.AddSingleton(new Depo(Tohum.Yukle()));
        builder.Services.AddSingleton(new Jeton(ayarlar.TokenAnahtari));
        builder.Services.Configure<RouteHandlerOptions>(o => o.ThrowOnBadRequest = true);

        var app = builder.Build();
        IstekHatlariniKur(app, ayarlar);
        UclariKur(app, ayarlar);
        return app;
    }

    private static Kullanici K(HttpContext c) => (Kullanici)c.Items[KullaniciAnahtari]!;

    private static IResult Hata(int durum, string mesaj, string? kod = null, int? etkinTavan = null) =>
        Results.Json(new HataYaniti(mesaj, kod, etkinTavan), statusCode: durum);

    private static string Kok(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}{c.Request.PathBase}";

    /// <summary>"1.4" ile "1.4.0" eşit sayılsın diye eksik parçalar 0 olur.</summary>
    private static Version? Surum(string? s) =>
        Version.TryParse(s?.Trim(), out var v) ? new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0)) : null;

    private static void IstekHatlariniKur(WebApplication app, PortalAyarlari ayarlar)
    {
        var kilit = new SemaphoreSlim(1, 1);
        var log = app.Logger;

        // İstekler sırayla işlenir (bellek içi veri kilitsiz kalsın); hatalar {mesaj, kod?} gövdesine çevrilir.
        app.Use(async (c, next) =>
        {
            await kilit.WaitAsync();
            try
            {
                await next(c);
            }
            catch (PortalHatasi h) when (!c.Response.HasStarted)
            {
                await Hata(h.Durum, h.Message, h.Kod, h.EtkinTavan).ExecuteAsync(c);
            }
            catch (BadHttpRequestException h) when (!c.Response.HasStarted)
            {
                log.LogInformation("Geçersiz istek {Yol}: {Hata}", c.Request.Path, h.Message);
                await Hata(400, "İstek okunamadı; eksik ya da hatalı alan var.").ExecuteAsync(c);
            }
            catch (Exception h) when (!c.Response.HasStarted && !c.RequestAborted.IsCancellationRequested)
            {
                log.LogError(h, "İşlenmeyen hata: {Yol}", c.Request.Path);
                await Hata(500, "Sunucuda beklenmeyen bir hata oluştu.").ExecuteAsync(c);
            }
            finally
            {
                kilit.Release();
            }
        });

        // Uygulama anahtarı → sürüm kapısı → oturum jetonu. Banka sayfası WebView2'de başlıksız açılır, ona dokunulmaz.
        var anahtar = Encoding.UTF8.GetBytes(ayarlar.ApiKey);
        var minSurum = Surum(ayarlar.MinSurum);
        app.Use(async (c, next) =>
        {
            var yol = c.Request.Path;
            if (yol.StartsWithSegments("/pos/3d-sim") || yol.StartsWithSegments("/pos/3d-donus"))
            {
                await next(c);
                return;
            }

            var gelen = Encoding.UTF8.GetBytes(c.Request.Headers["X-Api-Key"].ToString());
            if (!CryptographicOperations.FixedTimeEquals(gelen, anahtar))
            {
                await Hata(401, "Uygulama anahtarı geçersiz.").ExecuteAsync(c);
                return;
            }

            if (minSurum is not null && Surum(c.Request.Headers["X-App-Version"]) is { } surum && surum < minSurum)
            {
                await Results.Json(new
                {
                    mesaj = "Uygulamanın yeni sürümü gerekli. Devam etmek için lütfen güncelleyin.",
                    guncellemeUrl = ayarlar.GuncellemeUrl,
                    minSurum = ayarlar.MinSurum!.Trim(),
                }, statusCode: 426).ExecuteAsync(c);
                return;
            }

            if (!yol.Equals("/login", StringComparison.OrdinalIgnoreCase) && !yol.Equals("/istemci/cokme", StringComparison.OrdinalIgnoreCase))
            {
                var yetki = c.Request.Headers.Authorization.ToString();
                var jeton = yetki.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? yetki[7..].Trim() : null;
                var depo = c.RequestServices.GetRequiredService<Depo>();
                if (c.RequestServices.GetRequiredService<Jeton>().Dogrula(jeton) is not { } id || depo.Kullanici(id) is not { } k)
                {
                    await Hata(401, "Oturumunuzun süresi doldu. Lütfen yeniden giriş yapın.").ExecuteAsync(c);
                    return;
                }
                c.Items[KullaniciAnahtari] = k;
            }
            await next(c);
        });
    }

    /// <summary>Gruptaki uçlar, kullanıcı bu işlemden engelliyse 403 döner.</summary>
    private static RouteGroupBuilder Islem(WebApplication app, IslemId? islem)
    {
        var grup = app.MapGroup("");
        if (islem is { } i)
        {
            grup.AddEndpointFilter(async (ctx, next) =>
            {
                Depo.Yetki(K(ctx.HttpContext), i);
                return await next(ctx);
            });
        }
        return grup;
    }

    private static void UclariKur(WebApplication app, PortalAyarlari ayarlar)
    {
        const string Pdf = "application/pdf";
        const string Png = "image/png";

        // ---- oturum ve istemci
        app.MapPost("/login", (LoginRequestDto? istek, Depo d, Jeton j) =>
        {
            var k = d.Giris(istek?.KullaniciAdi, istek?.Sifre);
            if (k is null) return Hata(401, "Kullanıcı adı veya şifre hatalı.");
            var bitis = DateTime.UtcNow.AddHours(ayarlar.TokenSuresiSaat);
            bitis = new DateTime(bitis.Ticks - bitis.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
            return Results.Ok(new LoginResponseDto(true, k.Id, k.KullaniciAdi, k.AdSoyad, k.Rol, k.CariKod,
                k.EngellenenIslemler, j.Uret(k.Id, bitis), bitis));
        });

        app.MapPost("/istemci/cokme", (CokmeRaporuIstek? rapor, Depo d, ILogger<Depo> log) =>
        {
            if (rapor is not null) d.CokmeRaporlari.Enqueue(rapor);
            log.LogWarning("Çökme raporu: sürüm {Surum}, kullanıcı {Kullanici}, başlangıç {Baslangic}, makine {Makine}, {Os}\n{Gunluk}",
                rapor?.Surum, rapor?.Kullanici, rapor?.BaslangicUtc, rapor?.Makine, rapor?.IsletimSistemi, rapor?.GunlukKuyrugu);
            return Results.NoContent();
        });

        var serbest = Islem(app, null);
        serbest.MapGet("/musteri/logom", (HttpContext c, Depo d) =>
            K(c) is { Logo: true } k && d.Cari(k.CariKod) is { } cari
                ? Results.Text(Belgeler.Logo(cari, k.LogoRenk), "image/svg+xml", Encoding.UTF8)
                : Hata(404, "Logo tanımlı değil."));
        serbest.MapGet("/stok-resim/{kod}", (string kod, Depo d) =>
            d.Urun(Uri.UnescapeDataString(kod)) is { ResimDamga.Length: > 0 }
                ? Results.File(Belgeler.BosPng(256, 256, 0xE5, 0xE7, 0xEB), Png)
                : Hata(404, "Ürün görseli yok."));

        // ---- cari hesaplar, ekstre, faturalar
        var cari = Islem(app, IslemId.Cari);
        cari.MapGet("/musteri/carilerim", (HttpContext c, Depo d) => d.Carilerim(K(c)));
        cari.MapGet("/musteri/gelen-taslak-faturalarim", (HttpContext c, Depo d) => d.TaslakFaturalar(K(c)));
        cari.MapGet("/musteri/gelen-taslak-faturalarim/{uuid}/pdf", (string uuid, HttpContext c, Depo d) =>
        {
            var t = d.TaslakFatura(K(c), uuid);
            return Results.File(Belgeler.Taslak(t, d.Cari(t.CariKod)), Pdf);
        });
        cari.MapGet("/cariler/{kod}/hareketler", (string kod, bool? bekleyenIrsaliyeler, string? srmrk, HttpContext c, Depo d) =>
            d.Ekstre(K(c), kod, bekleyenIrsaliyeler, srmrk));
        cari.MapGet("/cariler/{kod}/hareketler/detay", (string kod, int evrakTip, int sira, string? seri, string? srmrk, HttpContext c, Depo d) =>
            d.HareketDetay(K(c), kod, evrakTip, sira, seri, srmrk));
        cari.MapGet("/musteri/makbuz-pdf", (int evrakTip, string? seri, int sira, HttpContext c, Depo d) =>
        {
            var satirlar = d.Makbuz(K(c), evrakTip, seri, sira);
            return Results.File(Belgeler.Makbuz(satirlar, d.Cari(satirlar[0].CariKod)), Pdf);
        });
        cari.MapGet("/faturalar/satirlar", (string guid, HttpContext c, Depo d) => d.FaturaSatirlari(K(c), guid));
        cari.MapGet("/faturalar/{guid}/pdf", (string guid, HttpContext c, Depo d) => FaturaPdf(K(c), d, guid, orijinal: false));
        cari.MapGet("/faturalar/{guid}/orijinal", (string guid, HttpContext c, Depo d) => FaturaPdf(K(c), d, guid, orijinal: true));

        Islem(app, IslemId.Gr).MapGet("/musteri/gr-hesaplarim", (HttpContext c, Depo d) => d.GrHesaplarim(K(c)));
        Islem(app, IslemId.StokHareket).MapGet("/musteri/stok-hareketlerim", (string? stokKod, int? limit, HttpContext c, Depo d) =>
            d.StokHareketleri(K(c), stokKod, limit));

        // ---- firma bilgileri
        var firma = Islem(app, IslemId.FaturaBilgi);
        firma.MapGet("/musteri/firma-bilgilerim", (HttpContext c, Depo d) => d.Firma(K(c)));
        firma.MapPut("/musteri/firma-bilgilerim", (FirmaBilgisiGuncelleDto? istek, HttpContext c, Depo d) => d.FirmaGuncelle(K(c), istek));

        // ---- siparişler, ürünler, teklifler
        var bekleyen = Islem(app, IslemId.BekleyenSiparis);
        bekleyen.MapGet("/musteri/bekleyen-siparislerim", (HttpContext c, Depo d) => d.BekleyenSiparisler(K(c)));
        bekleyen.MapPost("/musteri/bekleyen-siparislerim/iptal", (SiparisIptalIstekDto? istek, HttpContext c, Depo d) =>
            d.SiparisIptal(K(c), istek));

        var siparis = Islem(app, IslemId.Siparis);
        siparis.MapGet("/musteri/urunlerim", (Depo d) => d.Urunlerim());
        siparis.MapGet("/musteri/urunlerim/surum", (Depo d) => new UrunListeDto(d.Urunlerim().Version));
        siparis.MapGet("/musteri/urun-fiyatim", (string stokKod, Depo d) => d.UrunFiyati(stokKod));
        siparis.MapPost("/musteri/siparislerim", (SiparisOlusturIstekDto? istek, HttpContext c, Depo d) => d.SiparisOlustur(K(c), istek));
        siparis.MapGet("/musteri/tekliflerim", (HttpContext c, Depo d) => d.Tekliflerim(K(c)));
        siparis.MapGet("/musteri/tekliflerim/{seri}/{sira:int}/kalemler", (string seri, int sira, HttpContext c, Depo d) =>
            d.TeklifKalemleri(K(c), seri, sira));

        // ---- kataloglar (dosya ve önizleme adresleri göreli: istemci mutlak http'yi https'e çevirir)
        var katalog = Islem(app, IslemId.Katalog);
        katalog.MapGet("/kataloglar", (Depo d) => d.Kataloglar.Select(x => new KatalogDto(x.Id, x.Ad, x.Kategori, x.Versiyon,
            $"kataloglar/{Uri.EscapeDataString(x.Id)}/dosya", d.KatalogPdf(x).LongLength,
            $"kataloglar/{Uri.EscapeDataString(x.Id)}/onizleme")).ToList());
        katalog.MapGet("/kataloglar/{id}/dosya", (string id, Depo d) =>
            Results.File(d.KatalogPdf(d.Katalog(id)), Pdf, $"{id}.pdf"));
        katalog.MapGet("/kataloglar/{id}/onizleme", (string id, Depo d) =>
        {
            d.Katalog(id);
            return Results.File(Belgeler.BosPng(420, 594, 0xF3, 0xF4, 0xF6), Png);
        });

        // ---- kart ödemesi (POS)
        var pos = Islem(app, IslemId.KartTahsilat);
        pos.MapGet("/pos/bankalar", (Depo d) => d.Bankalar.Select(b => new PosBankaDto(b.Id, b.BankaKodu, b.BankaAdi, b.Altyapi,
            b.Aktif, b.MaxTaksit, $"logo_banka/{b.BankaKodu}.png", b.TekCekimVarsayilan, b.TaksitNotu)).ToList());
        pos.MapGet("/pos/bin/{onEk}", (string onEk, Depo d) => d.Bin(onEk) is { } b
            ? new PosBinSonucDto(b.Bin, true, b.BankaKod, b.BankaAd, b.KartTipi, b.Marka, b.TaksitYapilabilir, $"logo_banka/{b.BankaKod}.png")
            : new PosBinSonucDto(onEk, false, null!, null!, null!, null!, false, null!));
        pos.MapPost("/pos/odeme/3d-baslat", (PosOdemeBaslatIstekDto? istek, HttpContext c, Depo d) =>
        {
            var o = d.OdemeBaslat(K(c), istek);
            var kok = Kok(c);
            var id = WebUtility.HtmlEncode(o.OrderId);
            var form = $"""
                <!DOCTYPE html>
                <html><head><meta charset="utf-8"><title>3-D Secure</title></head>
                <body onload="document.forms[0].submit()">
                <p>Bankanızın doğrulama sayfasına yönlendiriliyorsunuz…</p>
                <form method="post" action="{kok}/pos/3d-sim/{id}">
                <input type="hidden" name="orderId" value="{id}">
                <noscript><button type="submit">Devam</button></noscript>
                </form></body></html>
                """;
            var bitis = new DateTimeOffset(o.SonGecerlilik, TimeSpan.FromHours(3)).ToString("O", CultureInfo.InvariantCulture);
            return new PosOdeme3dBaslatYanitDto(o.OrderId, form, $"{kok}/pos/3d-donus/basarili", $"{kok}/pos/3d-donus/hata", bitis);
        });
        pos.MapGet("/pos/odeme/durum/{orderId}", (string orderId, HttpContext c, Depo d) =>
        {
            var o = d.Odeme(orderId);
            if (o is null || o.KullaniciId != K(c).Id) return Hata(404, "Ödeme bulunamadı.");
            return Results.Ok(new PosOdemeDurumSorguDto(o.OrderId, o.Durum, o.Mesaj, o.Tutar, o.Taksit, o.KartSon4, o.KartTipi!,
                o.BankaAuthCode!, new DateTimeOffset(o.Zaman, TimeSpan.FromHours(3)).ToString("O", CultureInfo.InvariantCulture)));
        });
        pos.MapGet("/pos/odeme/kartlarim", (int? sayfa, int? sayfaBoyut, string? tip, HttpContext c, Depo d) =>
            d.Makbuzlarim(K(c), sayfa ?? 1, sayfaBoyut ?? 50, tip));
        pos.MapGet("/pos/gecilen-kartlar/makbuz-pdf", (string cariKod, int sira, string? seri, HttpContext c, Depo d) =>
        {
            d.Erisim(K(c), cariKod, null);
            var satirlar = d.Makbuz(K(c), 1, seri, sira, cariKod);
            return Results.File(Belgeler.Makbuz(satirlar, d.Cari(cariKod)), Pdf);
        });
        serbest.MapGet("/logo_banka/{kod}.png", (string kod, Depo d) =>
            d.Bankalar.Any(b => string.Equals(b.BankaKodu, kod, StringComparison.OrdinalIgnoreCase))
                ? Results.File(Belgeler.BosPng(120, 40, 0xE5, 0xE7, 0xEB), Png)
                : Hata(404, "Banka logosu yok."));

        // ---- bankanın 3-D Secure sayfası (WebView2 başlıksız açar; anahtar ve jeton aranmaz)
        app.MapMethods("/pos/3d-sim/{orderId}", ["GET", "POST"], (string orderId, HttpContext c, Depo d) =>
        {
            var o = d.Odeme(orderId);
            if (o is null) return Sayfa("İşlem bulunamadı", "<p>Bu ödeme oturumu bulunamadı.</p>", 404);
            if (o.Durum != PosDurum.Bekliyor3D)
                return Sayfa("İşlem sonuçlandı", $"<p>Bu ödeme zaten sonuçlandı: {WebUtility.HtmlEncode(o.Durum)}.</p>");
            var kok = Kok(c) + "/pos/3d-sim/" + WebUtility.HtmlEncode(Uri.EscapeDataString(o.OrderId));
            return Sayfa($"{o.Banka.BankaAdi} 3-D Secure", $"""
                <p><b>{WebUtility.HtmlEncode(o.Banka.BankaAdi)}</b> · Güvenli ödeme doğrulaması</p>
                <table>
                <tr><td>İşyeri</td><td>{WebUtility.HtmlEncode(ValbeLia.Core.Util.FirmaBilgileri.Unvan)}</td></tr>
                <tr><td>Tutar</td><td>{Depo.Tl(o.Tutar)}</td></tr>
                <tr><td>Taksit</td><td>{(o.Taksit > 1 ? $"{o.Taksit} taksit" : "Tek çekim")}</td></tr>
                <tr><td>Kart</td><td>**** **** **** {o.KartSon4}</td></tr>
                <tr><td>Sipariş</td><td>{WebUtility.HtmlEncode(o.OrderId)}</td></tr>
                </table>
                <form method="post" action="{kok}/sonuc?onay=1"><button id="onayla" type="submit">Onayla</button></form>
                <form method="post" action="{kok}/sonuc?onay=0"><button id="reddet" type="submit">Reddet</button></form>
                """);
        });
        app.MapPost("/pos/3d-sim/{orderId}/sonuc", (string orderId, int? onay, HttpContext c, Depo d) =>
        {
            var o = d.Odeme(orderId);
            if (o is null) return Sayfa("İşlem bulunamadı", "<p>Bu ödeme oturumu bulunamadı.</p>", 404);
            d.OdemeSonucu(o, onay == 1);
            var hedef = o.Durum == PosDurum.Basarili ? "basarili" : "hata";
            return Results.Redirect($"{Kok(c)}/pos/3d-donus/{hedef}?orderId={Uri.EscapeDataString(o.OrderId)}");
        });
        app.MapMethods("/pos/3d-donus/{sonuc}", ["GET", "POST"], (string sonuc) =>
            Sayfa("İşlem tamamlandı", "<p>İşlem tamamlandı. Uygulamaya dönebilirsiniz.</p>"));

        // ---- geri bildirim
        var gb = Islem(app, IslemId.GeriBildirim);
        gb.MapGet("/geri-bildirim", (HttpContext c, Depo d) => d.Taleplerim(K(c)));
        gb.MapGet("/geri-bildirim/okunmamis", (HttpContext c, Depo d) => new GeriBildirimOkunmamisDto(d.Okunmamis(K(c))));
        gb.MapGet("/geri-bildirim/{id:long}", (long id, HttpContext c, Depo d) => d.TalepDetay(K(c), id));
        gb.MapPost("/geri-bildirim", (GeriBildirimOlusturIstekDto? istek, HttpContext c, Depo d) =>
            new GeriBildirimOlusturYanitDto(d.TalepOlustur(K(c), istek)));
        gb.MapPost("/geri-bildirim/{id:long}/mesaj", (long id, GeriBildirimMesajIstekDto? istek, HttpContext c, Depo d) =>
        {
            d.MesajEkle(K(c), id, istek);
            return Results.NoContent();
        });

        app.MapFallback("{*yol}", () => Hata(404, "İstenen adres bulunamadı."));
    }

    private static IResult FaturaPdf(Kullanici k, Depo d, string guid, bool orijinal)
    {
        var f = d.Fatura(k, guid);
        if (orijinal && !f.OrijinalVar) return Hata(404, "Bu faturanın orijinal e-belgesi yok.");
        if (!orijinal && !f.KendiPdfVar) return Hata(422, "Bu fatura türünün PDF çıktısı yok.");
        var merkez = f.Srmrk is null ? null : k.GrHatlari.FirstOrDefault(h => h.GrCariKod == f.CariKod && h.SrmrkKodu == f.Srmrk)?.GosterimAdi;
        return Results.File(Belgeler.Fatura(f, d.FaturaKalemleri(f), d.Cari(f.CariKod), merkez, orijinal), "application/pdf");
    }

    private static IResult Sayfa(string baslik, string govde, int durum = 200) => Results.Content($$"""
        <!DOCTYPE html>
        <html lang="tr"><head><meta charset="utf-8"><title>{{WebUtility.HtmlEncode(baslik)}}</title>
        <style>body{font-family:Segoe UI,Arial,sans-serif;margin:32px;color:#1F2937} td{padding:4px 12px 4px 0}
        form{display:inline-block;margin:16px 12px 0 0} button{font-size:16px;padding:8px 24px}</style></head>
        <body><h2>{{WebUtility.HtmlEncode(baslik)}}</h2>{{govde}}</body></html>
        """, "text/html; charset=utf-8", Encoding.UTF8, durum);
}
