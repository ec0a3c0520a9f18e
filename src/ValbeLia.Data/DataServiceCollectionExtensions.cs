/*
 * Registers the data-layer stores and buses as singletons, so each interface resolves to one
 * shared instance for the container's lifetime and state such as the cached settings or the
 * pending signals is shared by every consumer.
 */
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Data;

public static class DataServiceCollectionExtensions
{
    /// <summary>
    /// Two of the registered stores are marked Windows-only, so this method carries the same
    /// platform attribute and callers on other platforms get an analyzer warning.
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public static IServiceCollection AddLorrelinDataServices(this IServiceCollection services)
    {
        services.AddSingleton<IOturumStore, DpapiOturumStore>();
        services.AddSingleton<IKimlikStore, DpapiKimlikStore>();
        services.AddSingleton<ISettingsStore, JsonSettingsStore>();
        services.AddSingleton<ITokenProvider, InMemoryTokenProvider>();
        services.AddSingleton<IForceUpdateBus, ForceUpdateBus>();
        services.AddSingleton<IOturumDustuBus, OturumDustuBus>();
        services.AddSingleton<IKartOdemeGecici, KartOdemeGecici>();
        services.AddSingleton<IKendiBilgilerimStore, KendiBilgilerimStore>();
        services.AddSingleton<IUrunKatalogDeposu, UrunKatalogDeposu>();
        return services;
    }
}
