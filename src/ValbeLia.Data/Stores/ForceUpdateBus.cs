using ValbeLia.Core.Abstractions;

namespace ValbeLia.Data;

/// <summary>
/// IForceUpdateBus implementasyonu — Singleton.
/// İlk tetiklendiğinde olayı fırlatır; sonraki tetiklemeler Sifirla çağrılana kadar yok sayılır.
/// </summary>
public sealed class ForceUpdateBus : IForceUpdateBus
{
    public event EventHandler<ForceUpdateInfo>? Notified;

    private int _fired; // 0 = bekliyor, 1 = tetiklendi

    public void Publish(ForceUpdateInfo info)
    {
        // Exchange checks and sets the flag in one atomic step, so concurrent Publish calls raise
        // Notified exactly once until Sifirla clears the flag.
        if (Interlocked.Exchange(ref _fired, 1) != 0)
            return; // zaten tetiklendi

        Notified?.Invoke(this, info);
    }

    /// <summary>Tetiklenme durumunu sıfırlar.</summary>
    public void Sifirla() => Interlocked.Exchange(ref _fired, 0);
}
