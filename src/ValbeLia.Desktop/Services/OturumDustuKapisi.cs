namespace ValbeLia.Desktop.Services;

using Microsoft.UI.Dispatching;
using Microsoft.Extensions.DependencyInjection;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.ViewModels;
using ValbeLia.Desktop.Views;

/// <summary>
/// API oturumu bitti (<see cref="IOturumDustuBus"/>) → otomatik Login'e dön.
///
/// Tüm oturum temizliği tek yolda, <see cref="OturumKapatma.YapAsync"/> üzerinden yapılır.
/// </summary>
public static class OturumDustuKapisi
{
    /// <summary>
    /// Each call adds another handler, so bind once per bus.
    /// </summary>
    public static void Bagla(IOturumDustuBus bus)
    {
        // The bus may raise Dustu off the UI thread, so the exit is queued on the dispatcher. With
        // no dispatcher the event is dropped.
        bus.Dustu += (_, _) => App.DispatcherQueue?.TryEnqueue(async () => await CikarAsync());
    }

    /// <summary>
    /// Bus'ta bekleyen bir oturum düşüşü varsa (<c>Bekliyor</c>) çıkışı kuyruğa alır;
    /// yoksa no-op.
    /// </summary>
    public static void BekleyeniIsle(IOturumDustuBus bus)
    {
        if (!bus.Bekliyor) return;
        App.DispatcherQueue?.TryEnqueue(async () => await CikarAsync());
    }

    private static async Task CikarAsync()
    {
        // Repeated events that arrive while a cleanup is still awaited are ignored. The flag is
        // only read and written on the dispatcher thread.
        if (_calisiyor) return;
        var nav = App.Services.GetRequiredService<INavigationService>();

        // Pos3dWebViewPage görünürken oturum temizliği yapılmaz.
        if (nav.MevcutSayfa == typeof(Pos3dWebViewPage))
            return;

        _calisiyor = true;
        try
        {
            await OturumKapatma.YapAsync(kimligiDeSil: false);
        }
        catch (Exception)
        {
            // Temizlik yarım kalsa da Login'e dönülür.
            nav.NavigateAndClearStack<LoginPage>();
        }
        finally
        {
            _calisiyor = false;
        }
    }

    private static bool _calisiyor;
}
