using ValbeLia.Core.Abstractions;

namespace ValbeLia.Data;

/// <summary>
/// Bellek-içi ITokenProvider; token Volatile.Read/Write ile okunur ve yazılır.
/// </summary>
public sealed class InMemoryTokenProvider : ITokenProvider
{
    private string? _token;

    /// <summary>
    /// Volatile access lets other threads see the latest token without taking a lock.
    /// </summary>
    public string? Token => Volatile.Read(ref _token);

    public void Set(string? token) => Volatile.Write(ref _token, token);
}
