/*
 * Authentication contract that exposes a nullable CurrentUser and CurrentToken plus an
 * AuthStateChanged event, alongside async LoginAsync, TryAutoLoginAsync, SessizGirisAsync and
 * LogoutAsync calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public interface IAuthService
{
    User? CurrentUser { get; }
    string? CurrentToken { get; }

    event EventHandler AuthStateChanged;

    Task<LoginResult> LoginAsync(string kullaniciAdi, string sifre, CancellationToken ct = default);
    Task<User?> TryAutoLoginAsync(CancellationToken ct = default);
    Task<SessizGirisSonucu> SessizGirisAsync(CancellationToken ct = default);
    /// <summary>
    /// kimligiDeSil defaults to true, so a bare LogoutAsync() call passes true.
    /// </summary>
    Task LogoutAsync(bool kimligiDeSil = true, CancellationToken ct = default);
}
