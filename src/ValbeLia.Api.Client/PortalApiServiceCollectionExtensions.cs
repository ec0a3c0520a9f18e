using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Refit;

namespace ValbeLia.Api.Client;

public static class PortalApiServiceCollectionExtensions
{
    /// <summary>
    /// Portal API istemcilerini (<see cref="IPortalApi"/>, <see cref="IPortalPosApi"/>,
    /// <see cref="IPortalYazmaApi"/>) ve dosya/stok resmi indirme için adlı HttpClient'ları kaydeder.
    /// Hepsi aynı <see cref="LorrelinApiHandler"/> hattından geçer. <c>ITokenProvider</c>,
    /// <c>IForceUpdateBus</c> ve <c>IOturumDustuBus</c> ayrıca kayıtlı olmalıdır (Data modülü).
    /// </summary>
    public static IServiceCollection AddPortalApiClient(this IServiceCollection services, Action<LorrelinApiOptions> ayarla)
    {
        services.Configure(ayarla);
        // Transient, because each client pipeline needs its own DelegatingHandler instance. A
        // handler cannot be shared once its InnerHandler is set.
        services.AddTransient<LorrelinApiHandler>();

        // Ağ hatası ve zaman aşımı Refit'in ApiRequestException'ına sarılmadan, kendisi olarak çıksın
        // (ApiHata / PosHataMesaji bunları türüne göre tanır).
        var refitAyarlari = new RefitSettings { TransportExceptionFactory = (_, ex, _) => ex };

        // All three Refit clients share one settings instance, so they surface transport errors
        // the same way.
        services.AddRefitGeneratedClient<IPortalApi>(refitAyarlari)
            .ConfigureHttpClient(KokAdresiVer).AddHttpMessageHandler<LorrelinApiHandler>();
        services.AddRefitGeneratedClient<IPortalPosApi>(refitAyarlari)
            .ConfigureHttpClient(KokAdresiVer).AddHttpMessageHandler<LorrelinApiHandler>();
        services.AddRefitGeneratedClient<IPortalYazmaApi>(refitAyarlari)
            .ConfigureHttpClient(KokAdresiVer).AddHttpMessageHandler<LorrelinApiHandler>();

        // Katalog PDF'i/önizlemesi ve stok resmi göreli yollarla istenir (KatalogDeposu, StokResimDeposu).
        services.AddHttpClient("ValbeLiaDosyaIndirme", KokAdresiVer).AddHttpMessageHandler<LorrelinApiHandler>();
        // The names are looked up elsewhere by string, so renaming one here breaks those lookups.
        services.AddHttpClient("ValbeLiaStokResim", KokAdresiVer).AddHttpMessageHandler<LorrelinApiHandler>();

        return services;
    }

    // Sondaki '/' göreli yolların BaseUrl'deki yol önekini korumasını sağlar ("api/" + "kataloglar/..").
    private static void KokAdresiVer(IServiceProvider sp, HttpClient istemci)
    {
        // Options are read when the client is created, not when AddPortalApiClient runs.
        var kok = sp.GetRequiredService<IOptions<LorrelinApiOptions>>().Value.BaseUrl;
        istemci.BaseAddress = new Uri(kok.TrimEnd('/') + "/");
    }
}
