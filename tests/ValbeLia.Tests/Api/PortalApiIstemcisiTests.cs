/*
 * Builds a real dependency container with AddPortalApiClient and swaps only the lowest network
 * handler for a fake, so requests pass through the full client pipeline without a server. The fake
 * records each request's URI and headers, then returns whatever the current test has configured.
 * The tests check the headers the pipeline adds, how named clients resolve relative paths, 401 and
 * 426 handling, and how network errors surface.
 */
using System.Net;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Refit;
using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Data;

namespace ValbeLia.Tests.Api;

/// <summary>
/// AddPortalApiClient'ın istek hattı: gerçek HttpClient hattı kurulur, yalnız en alttaki ağ
/// katmanı sahte bir handler'dır (sunucu gerekmez).
/// </summary>
public sealed class PortalApiIstemcisiTests
{
    /// <summary>
    /// Records the request before building the reply, so a Yanit that throws to simulate a network
    /// failure still leaves an entry; the last test counts on that to see two requests. Header
    /// values with several entries are joined with commas into one string.
    /// </summary>
    private sealed class SahteAg : HttpMessageHandler
    {
        /// <summary>
        /// The default reply is 200 with an empty JSON array, so calls that expect a list complete
        /// without extra setup.
        /// </summary>
        public Func<HttpRequestMessage, HttpResponseMessage> Yanit { get; set; } =
            _ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("[]") };

        public List<(Uri Adres, Dictionary<string, string> Basliklar)> Istekler { get; } = new();

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage istek, CancellationToken ct)
        {
            Istekler.Add((istek.RequestUri!,
                istek.Headers.ToDictionary(h => h.Key, h => string.Join(",", h.Value))));
            var yanit = Yanit(istek);
            yanit.RequestMessage = istek; // gerçek ağ katmanı gibi; Refit hata üretirken ister
            return Task.FromResult(yanit);
        }
    }

    /// <summary>
    /// Each test creates its own Kurulum, so the recorded requests and the token never leak between
    /// tests. Token and the two buses are singletons, so a token set through Token is the same
    /// instance the pipeline reads.
    /// </summary>
    private sealed class Kurulum
    {
        public SahteAg Ag { get; } = new();
        public ServiceProvider Sp { get; }
        public IPortalApi Api => Sp.GetRequiredService<IPortalApi>();
        public ITokenProvider Token => Sp.GetRequiredService<ITokenProvider>();
        public IOturumDustuBus OturumDustu => Sp.GetRequiredService<IOturumDustuBus>();
        public IForceUpdateBus Guncelleme => Sp.GetRequiredService<IForceUpdateBus>();

        public Kurulum()
        {
            var s = new ServiceCollection();
            s.AddSingleton<ITokenProvider, InMemoryTokenProvider>();
            s.AddSingleton<IForceUpdateBus, ForceUpdateBus>();
            s.AddSingleton<IOturumDustuBus, OturumDustuBus>();
            s.AddPortalApiClient(o =>
            {
                o.BaseUrl = "http://sunucu/api";
                o.ApiKey = "anahtar";
                o.AppVersion = "1.4.2";
                o.AppId = "valbelia";
            });
            // Refit kendi istemcilerinin ana handler'ını kendisi kurar; en son kaydedilen ayar onu ezer.
            s.ConfigureAll<HttpClientFactoryOptions>(o =>
                o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = Ag));
            Sp = s.BuildServiceProvider();
        }
    }

    /// <summary>
    /// Marks the body as UTF-8 JSON, so error bodies such as the 401 and 426 messages can be
    /// parsed, and the last test can compare the text unchanged.
    /// </summary>
    private static HttpResponseMessage Durum(HttpStatusCode kod, string govde = "") =>
        new(kod) { Content = new StringContent(govde, Encoding.UTF8, "application/json") };

    [Fact]
    public async Task Uygulama_basliklari_ve_token_basilir_cagrinin_kendi_basligi_ezilmez()
    {
        var k = new Kurulum();

        // Three calls in order: with no token, after setting a token, and a crash report, which is
        // switched to a bodiless 204 first. Istekler[0..2] match these calls.
        await k.Api.GetCarilerimAsync();
        k.Token.Set("tok123");
        await k.Api.GetCarilerimAsync();
        k.Ag.Yanit = _ => new HttpResponseMessage(HttpStatusCode.NoContent);
        await k.Api.CokmeRaporuGonderAsync(new CokmeRaporuIstek("1.4.2", "ali", "2026-01-01T00:00:00Z", 1, "PC", "Windows", ""));

        var (adres, girisOncesi) = k.Ag.Istekler[0];
        Assert.Equal("http://sunucu/api/musteri/carilerim", adres.ToString());
        Assert.Equal("anahtar", girisOncesi["X-Api-Key"]);
        Assert.Equal("1.4.2", girisOncesi["X-App-Version"]);
        Assert.Equal("valbelia", girisOncesi["X-App-Id"]);
        Assert.False(girisOncesi.ContainsKey("Authorization"));

        Assert.Equal("Bearer tok123", k.Ag.Istekler[1].Basliklar["Authorization"]);

        var cokme = k.Ag.Istekler[2].Basliklar;
        // The crash report still carries 99.0.0 rather than the configured 1.4.2, so a version
        // header set on that call itself beats the one the pipeline adds, while the API key is
        // still added.
        Assert.Equal("99.0.0", cokme["X-App-Version"]);
        Assert.Equal("anahtar", cokme["X-Api-Key"]);
    }

    [Theory]
    [InlineData("ValbeLiaDosyaIndirme", "kataloglar/k1/dosya", "http://sunucu/api/kataloglar/k1/dosya")]
    [InlineData("ValbeLiaStokResim", "stok-resim/ABC?v=7", "http://sunucu/api/stok-resim/ABC?v=7")]
    public async Task Adli_istemciler_goreli_yolu_kok_adresin_altinda_ayni_hattan_ister(string ad, string yol, string beklenen)
    {
        var k = new Kurulum();
        k.Token.Set("tok123");

        await k.Sp.GetRequiredService<IHttpClientFactory>().CreateClient(ad).GetAsync(yol);

        // The expected URIs keep the /api segment of BaseUrl and the query string, and the API key
        // and bearer token are added as for the Refit client.
        var (adres, basliklar) = Assert.Single(k.Ag.Istekler);
        Assert.Equal(beklenen, adres.ToString());
        Assert.Equal("anahtar", basliklar["X-Api-Key"]);
        Assert.Equal("Bearer tok123", basliklar["Authorization"]);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task Yanit_401_yalniz_token_tasiyan_istekte_oturumu_dusurur(bool tokenVar)
    {
        var k = new Kurulum();
        if (tokenVar)
            k.Token.Set("eski");
        k.Ag.Yanit = _ => Durum(HttpStatusCode.Unauthorized, "{\"mesaj\":\"Kullanıcı adı veya şifre hatalı.\"}");

        var ex = await Assert.ThrowsAsync<ApiException>(() => k.Api.GetCarilerimAsync());

        Assert.Equal(HttpStatusCode.Unauthorized, ex.StatusCode);
        // A 401 raises a session drop only when a token was sent. With no token it is a plain
        // failed call, such as a wrong password, and Bekliyor stays false.
        Assert.Equal(tokenVar, k.OturumDustu.Bekliyor);
        if (tokenVar)
            Assert.False(string.IsNullOrWhiteSpace(k.OturumDustu.Tuket()));
    }

    [Fact]
    public async Task Yanit_426_guncelleme_bilgisini_yayinlar_ve_yanit_cagirana_aynen_ulasir()
    {
        var k = new Kurulum();
        var govde = "{\"mesaj\":\"Yeni sürüm gerekli\",\"guncellemeUrl\":\"https://x/indir\",\"minSurum\":\"2.0.0\"}";
        k.Ag.Yanit = _ => Durum(HttpStatusCode.UpgradeRequired, govde);
        ForceUpdateInfo? gelen = null;
        k.Guncelleme.Notified += (_, bilgi) => gelen = bilgi;

        var ex = await Assert.ThrowsAsync<ApiException>(() => k.Api.GetCarilerimAsync());

        // The 426 body's mesaj, guncellemeUrl and minSurum fields become the ForceUpdateInfo
        // passed to Notified. The caller still gets an ApiException whose Content is the unchanged
        // body, and no session drop is raised.
        Assert.Equal(new ForceUpdateInfo("Yeni sürüm gerekli", "https://x/indir", "2.0.0"), gelen);
        Assert.Equal(HttpStatusCode.UpgradeRequired, ex.StatusCode);
        Assert.Equal(govde, ex.Content);
        Assert.False(k.OturumDustu.Bekliyor);
    }

    [Fact]
    public async Task Ag_hatasi_LorrelinAgHatasi_zaman_asimi_kendisi_olarak_cikar_ve_yeniden_denenmez()
    {
        var k = new Kurulum();
        var yazma = k.Sp.GetRequiredService<IPortalYazmaApi>();
        var istek = new SiparisOlusturIstekDto(null, "kimlik-1", new() { new SiparisOlusturSatirDto("S1", 1m) });

        k.Ag.Yanit = _ => throw new HttpRequestException("Connection refused");
        var ag = await Assert.ThrowsAsync<LorrelinAgHatasiException>(() => yazma.SiparisOlusturAsync(istek));
        // A refused connection arrives wrapped in LorrelinAgHatasiException with the
        // HttpRequestException inside, and ZincirdeVarMi still finds it when it sits as the inner
        // exception of another error.
        Assert.IsType<HttpRequestException>(ag.InnerException);
        Assert.True(LorrelinAgHatasiException.ZincirdeVarMi(new InvalidOperationException("dış", ag)));

        k.Ag.Yanit = _ => throw new TaskCanceledException("zaman aşımı", new TimeoutException());
        await Assert.ThrowsAsync<TaskCanceledException>(() => yazma.SiparisOlusturAsync(istek));

        // Two failing calls give exactly two recorded requests, which shows neither was retried.
        // The timeout's TaskCanceledException passes through unwrapped.
        Assert.Equal(2, k.Ag.Istekler.Count);
    }
}
