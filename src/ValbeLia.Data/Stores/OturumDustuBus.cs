using ValbeLia.Core.Abstractions;

namespace ValbeLia.Data;

/// <summary>
/// Oturum düştü sinyali için in-memory singleton event bus.
///
/// Thread-safe: birden fazla çağrı aynı anda gelirse yalnızca ilki Dustu olayını
/// tetikler; sebep Tuket ile alınana kadar sonraki çağrılar yok sayılır.
/// </summary>
public sealed class OturumDustuBus : IOturumDustuBus
{
    private readonly Lock _kilit = new();
    private string? _sebep;

    public event EventHandler<string>? Dustu;

    public void Tetikle(string sebep)
    {
        // Blank reasons are dropped so they cannot take the pending slot.
        if (string.IsNullOrWhiteSpace(sebep))
            return;

        lock (_kilit)
        {
            // Bekleyen bir sebep varsa onu ezmeden çık.
            if (_sebep is not null)
                return;
            // The slot is claimed inside the lock so only one concurrent caller raises Dustu.
            _sebep = sebep;
        }

        // Olay kilit dışında çağrılır.
        Dustu?.Invoke(this, sebep);
    }

    public bool Bekliyor
    {
        get { lock (_kilit) return _sebep is not null; }
    }

    /// <summary>
    /// Taking the reason empties the slot, so the next Tetikle raises Dustu again.
    /// </summary>
    public string? Tuket()
    {
        lock (_kilit)
        {
            var s = _sebep;
            _sebep = null;
            return s;
        }
    }
}
