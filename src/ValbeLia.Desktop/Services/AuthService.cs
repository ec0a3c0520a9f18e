/*
 * Manages the signed-in state: password login, silent login with stored credentials, automatic
 * login from a stored session, and logout. All of them share the current user, the token provider,
 * the session store and the credential store. LoginAsync and SessizGirisAsync both pass a
 * successful server reply through YanitiIsleAsync, which sets the in-memory user and token, then
 * saves the session and credentials, and raises AuthStateChanged last. TryAutoLoginAsync restores
 * a saved session without calling the server.
 */
using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Oturum yöneticisi: giriş, kayıtlı kimlikle sessiz giriş, kayıtlı oturumdan otomatik giriş
/// ve çıkış işlemlerini yürütür.
/// </summary>
public sealed class AuthService : IAuthService
{
    private IPortalApi _api;
    private IOturumStore _oturumlar;
    private IKimlikStore _kimlikler;
    private ITokenProvider _tokenlar;
    private ISettingsStore _ayarlar;
    /// <summary>
    /// Son giriş yapan kullanıcının adının ayarlarda tutulduğu anahtar.
    /// </summary>
    public const string SonKullaniciAdiAnahtari = "SonKullaniciAdi";
    /// <summary>
    /// Written only through the CurrentUser setter, so the crash log's active user stays in step
    /// with it.
    /// </summary>
    private User? _user;

    public AuthService(
        IPortalApi api,
        IOturumStore oturumlar,
        IKimlikStore kimlikler,
        ITokenProvider tokenlar,
        ISettingsStore ayarlar)
    {
        _api = api;
        _oturumlar = oturumlar;
        _kimlikler = kimlikler;
        _tokenlar = tokenlar;
        _ayarlar = ayarlar;
    }

    public User? CurrentUser
    {
        get { return _user; }
        private set
        {
            _user = value;
            // Setting null on logout also clears the user name recorded in the crash log.
            CokmeGunlugu.AktifKullanici = value?.KullaniciAdi;
        }
    }

    /// <summary>
    /// Read from the token provider on each access, so it reflects whatever the last Set call
    /// stored.
    /// </summary>
    public string? CurrentToken => _tokenlar.Token;

    public event EventHandler? AuthStateChanged;

    public async Task<LoginResult> LoginAsync(string kullaniciAdi, string sifre, CancellationToken ct = default)
    {
        LoginResponseDto yanit;
        try
        {
            yanit = await _api.LoginAsync(new LoginRequestDto(kullaniciAdi, sifre, "valbelia"), ct)
                .ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            // Rethrown only when the caller's own token was cancelled. Any other cancellation,
            // such as a timeout, reaches the general catch, where ApiHata.Mesaj turns it into the
            // timeout message.
            throw;
        }
        catch (Exception ex)
        {
            // Transport and HTTP failures become a failed result instead of an exception.
            return LoginResult.Fail(ApiHata.Mesaj(ex));
        }

        return await YanitiIsleAsync(yanit, kullaniciAdi, sifre, ct).ConfigureAwait(false);
    }

    private async Task<LoginResult> YanitiIsleAsync(
        LoginResponseDto yanit,
        string kullaniciAdi,
        string sifre,
        CancellationToken ct)
    {
        // Basarili is nullable, so both null and false count as failure, as does a missing Id.
        if (yanit.Basarili != true || yanit.Id is null)
        {
            return LoginResult.Fail("Kullanıcı adı veya şifre hatalı.");
        }

        // Missing reply fields fall back: the name to the typed user name, full name and role to
        // empty strings, and blocked operations to an empty set.
        var user = new User(
            yanit.Id.Value,
            yanit.KullaniciAdi ?? kullaniciAdi,
            yanit.AdSoyad ?? string.Empty,
            yanit.Rol ?? string.Empty,
            yanit.CariKod)
        {
            EngellenenIslemler = yanit.EngellenenIslemler is null
                ? new HashSet<string>()
                : new HashSet<string>(yanit.EngellenenIslemler),
        };

        // In-memory state is set before the awaited saves, and the event fires only after both
        // saves finish.
        CurrentUser = user;
        _tokenlar.Set(yanit.Token);
        _ayarlar.Set(SonKullaniciAdiAnahtari, user.KullaniciAdi);

        await _oturumlar.SaveAsync(
            new StoredSession(yanit.Token, yanit.TokenSonKullanma, user),
            ct).ConfigureAwait(false);
        // Stores the user name and password exactly as typed, not the server's name, so a later
        // silent login replays the same input.
        await _kimlikler.YazAsync(new StoredKimlik(kullaniciAdi, sifre), ct).ConfigureAwait(false);
        AuthStateChanged?.Invoke(this, EventArgs.Empty);

        return LoginResult.Ok(user);
    }

    public async Task<User?> TryAutoLoginAsync(CancellationToken ct = default)
    {
        var stored = await _oturumlar.LoadAsync(ct).ConfigureAwait(false);
        // A missing or expired session returns null without changing the current user or token.
        if (stored is null || !stored.TokenGecerli)
        {
            return null;
        }

        CurrentUser = stored.User;
        _tokenlar.Set(stored.Token);
        AuthStateChanged?.Invoke(this, EventArgs.Empty);
        return stored.User;
    }

    /// <summary>
    /// Kayıtlı kimlik bilgileriyle sessizce giriş dener. Kimlik geçersiz sayılırsa kayıtlı kimlik silinir.
    /// </summary>
    public async Task<SessizGirisSonucu> SessizGirisAsync(CancellationToken ct = default)
    {
        var stored = await _kimlikler.OkuAsync(ct).ConfigureAwait(false);
        if (stored is null || !stored.Kullanilabilir)
        {
            return SessizGirisSonucu.Denenmedi;
        }

        LoginResponseDto yanit;
        try
        {
            yanit = await _api.LoginAsync(
                new LoginRequestDto(stored.KullaniciAdi, stored.Sifre, "valbelia"), ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
            throw;
        }
        catch (Exception ex)
        {
            // Stored credentials are deleted only when the status code is classified as
            // KimlikGecersiz. Other outcomes keep them for a later attempt.
            var karar = GirisHatasi.Siniflandir(ApiHata.Kod(ex));
            if (karar == GirisHatasiKarari.KimlikGecersiz)
            {
                await _kimlikler.SilAsync(ct).ConfigureAwait(false);
            }

            return SessizGirisSonucu.Basarisiz(karar, ApiHata.Mesaj(ex));
        }

        // Checked here rather than left to YanitiIsleAsync, because that method does not delete
        // the stored credentials on a rejected login.
        if (yanit.Basarili != true || yanit.Id is null)
        {
            await _kimlikler.SilAsync(ct).ConfigureAwait(false);
            return SessizGirisSonucu.Basarisiz(GirisHatasiKarari.KimlikGecersiz, "Kullanıcı adı veya şifre hatalı.");
        }

        var sonuc = await YanitiIsleAsync(yanit, stored.KullaniciAdi, stored.Sifre, ct).ConfigureAwait(false);
        // The reply already passed the success check above, so a null user here can only come from
        // YanitiIsleAsync's own failure result.
        return sonuc.User is { } user
            ? SessizGirisSonucu.Basarili(user)
            : SessizGirisSonucu.Basarisiz(GirisHatasiKarari.KimlikGecersiz, sonuc.ErrorMessage);
    }

    /// <summary>
    /// Oturumu kapatır; <paramref name="kimligiDeSil"/> <c>true</c> ise kayıtlı kimlik de silinir.
    /// </summary>
    public async Task LogoutAsync(bool kimligiDeSil = true, CancellationToken ct = default)
    {
        // The user and token are cleared before the awaited store calls, and listeners are
        // notified only after the stores are cleared.
        CurrentUser = null;
        _tokenlar.Set(null);
        await _oturumlar.ClearAsync(ct).ConfigureAwait(false);
        if (kimligiDeSil)
        {
            await _kimlikler.SilAsync(ct).ConfigureAwait(false);
        }

        AuthStateChanged?.Invoke(this, EventArgs.Empty);
    }
}
