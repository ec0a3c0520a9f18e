/*
 * Drives the login form. The constructor prefills the last user name from settings and takes any
 * pending session warning. LoginCommand sends the trimmed name and the password to the auth
 * service. Editing either field clears the warning, and each edit or busy change re-evaluates
 * whether the command may run. On success the password is cleared and GirisBasarili is raised.
 * Failures and exceptions become ErrorMessage, while a cancellation that ApiHata.SayfaKapandiMi
 * accepts is ignored.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

public sealed partial class LoginViewModel : ObservableObject
{
    private readonly IAuthService _auth;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string kullaniciAdi = string.Empty;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private string sifre = string.Empty;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(LoginCommand))]
    private bool isBusy;

    [ObservableProperty] private string? errorMessage;

    [ObservableProperty] private string? oturumUyarisi;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormGorunsun))]
    private bool sessizGirisDeneniyor;

    public bool FormGorunsun => !SessizGirisDeneniyor;

    public event EventHandler? GirisBasarili;

    public LoginViewModel(IAuthService auth, ISettingsStore ayarlar, IOturumDustuBus oturumDustu)
    {
        _auth = auth;
        // Setting KullaniciAdi fires OnKullaniciAdiChanged, which clears OturumUyarisi, so the
        // warning must be read after this line or it would be wiped.
        KullaniciAdi = ayarlar.Get("SonKullaniciAdi") ?? string.Empty;
        OturumUyarisi = oturumDustu.Tuket();
    }

    private void KullaniciDokundu() => OturumUyarisi = null;

    partial void OnKullaniciAdiChanged(string value) => KullaniciDokundu();
    partial void OnSifreChanged(string value) => KullaniciDokundu();

    [RelayCommand(CanExecute = nameof(CanLogin))]
    private async Task LoginAsync(CancellationToken ct)
    {
        // While IsBusy is true, CanLogin disables the command; the finally block resets it on
        // every path, including the early return on success.
        IsBusy = true;
        ErrorMessage = null;
        try
        {
            // Only the user name is trimmed; the password is sent exactly as typed.
            var result = await _auth.LoginAsync(KullaniciAdi.Trim(), Sifre, ct);
            if (result.Success)
            {
                Sifre = string.Empty;
                GirisBasarili?.Invoke(this, EventArgs.Empty);
                return;
            }
            ErrorMessage = result.ErrorMessage;
        }
        catch (OperationCanceledException) when (ApiHata.SayfaKapandiMi(ct))
        {
        }
        catch (Exception ex)
        {
            // Any other exception, including a cancellation that SayfaKapandiMi rejects, is turned
            // into a user-facing message here.
            ErrorMessage = ApiHata.Mesaj(ex);
        }
        finally { IsBusy = false; }
    }

    /// <summary>
    /// A whitespace-only name or password keeps the command disabled.
    /// </summary>
    private bool CanLogin() => !IsBusy && !string.IsNullOrWhiteSpace(KullaniciAdi) && !string.IsNullOrWhiteSpace(Sifre);
}
