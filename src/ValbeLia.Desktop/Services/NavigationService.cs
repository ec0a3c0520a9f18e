namespace ValbeLia.Desktop.Services;

using System.Threading;
using Microsoft.UI.Xaml.Controls;

/// <summary>
/// Frame tabanlı navigasyon. MainWindow Frame'ini set eder; ViewModel'ler Navigate() çağırır.
///
/// Çift-tetiklenme koruması: 400ms debounce — son navigate'ten bu yana 400ms geçmediyse
/// ikinci navigate ignore edilir.
/// </summary>
public sealed class NavigationService : INavigationService
{
    private const int DebounceMs = 400;
    private long _lastNavigateAtMs;
    private Frame? _frame;

    public bool CanGoBack => _frame?.CanGoBack ?? false;

    /// <summary>Şu anki (görünür) sayfanın tipi; Frame kurulmamışsa null.</summary>
    public Type? MevcutSayfa => _frame?.Content?.GetType();

    /// <summary>
    /// Must be called before any Navigate, which throws otherwise.
    /// </summary>
    public void Initialize(Frame frame) => _frame = frame;

    /// <summary>Generic wrapper — sayfa tipini compile-time bilir.</summary>
    public bool Navigate<TPage>(object? parameter = null, bool tekTepe = false) where TPage : Page
        => Navigate(typeof(TPage), parameter, tekTepe);

    public bool Navigate(Type pageType, object? parameter = null, bool tekTepe = false)
    {
        if (_frame is null)
            throw new InvalidOperationException("NavigationService henüz initialize edilmedi.");

        // Tek-tepe kuralı: hedef, zaten görünür sayfa ise navigate etme — geri yığınına
        // aynı sayfa arka arkaya eklenmez.
        if (tekTepe && _frame.Content?.GetType() == pageType)
            return false;

        // Debounce: son navigate'ten bu yana 400ms geçmediyse atla (sayfa değişse bile).
        long now = Environment.TickCount64;
        // The tekTepe check runs first, so a same-page rejection does not consume the debounce
        // window.
        long last = Interlocked.Read(ref _lastNavigateAtMs);
        // Example: navigate at 1000 ms, then at 1300 ms (300 < 400, skipped), then at 1400 ms
        // (accepted).
        if (now - last < DebounceMs) return false;
        // Stamped before Frame.Navigate, so even a failed navigation blocks the next one for 400
        // ms.
        Interlocked.Exchange(ref _lastNavigateAtMs, now);

        bool ok = parameter is null
            ? _frame.Navigate(pageType)
            : _frame.Navigate(pageType, parameter);
        // The crash log records the page only after a successful navigation.
        if (ok) CokmeGunlugu.AktifSayfa = pageType.Name;
        return ok;
    }

    /// <summary>
    /// Hedef sayfaya navigate eder ve geri yığınını (BackStack) temizler.
    /// </summary>
    public bool NavigateAndClearStack<TPage>(object? parameter = null) where TPage : Page
    {
        // Goes through the debounce. If the navigation is skipped, the back stack is left
        // untouched.
        bool ok = Navigate<TPage>(parameter);
        if (ok && _frame is not null)
            _frame.BackStack.Clear();
        return ok;
    }

    /// <summary>
    /// Hedef sayfaya navigate eder ve önceki sayfayı geri yığınından çıkarır —
    /// kullanıcı geri okla ona dönemez.
    /// </summary>
    public bool NavigateAndRemoveCurrent<TPage>(object? parameter = null) where TPage : Page
    {
        bool ok = Navigate<TPage>(parameter);
        // After success the new page is current, so the last back-stack entry is the page that was
        // visible before.
        if (ok && _frame is { BackStack: { Count: > 0 } stack })
            _frame.BackStack.RemoveAt(_frame.BackStack.Count - 1);
        return ok;
    }

    public bool GoBack()
    {
        if (_frame?.CanGoBack != true) return false;
        _frame.GoBack();
        // Resetting to 0 lets a navigation right after going back pass the debounce.
        Interlocked.Exchange(ref _lastNavigateAtMs, 0);
        return true;
    }
}
