using CommunityToolkit.Mvvm.ComponentModel;
using ValbeLia.Core.Abstractions;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Geri bildirimde okunmamış destek yanıtı olan talep sayısı: ana sayfadaki "Geri Bildirim"
/// kartının rozeti ve açıklaması, "Profil" sekmesinin başlığı buradan beslenir.
/// </summary>
public sealed partial class GeriBildirimRozetViewModel : ObservableObject
{
    private readonly IGeriBildirimService _servis;

    public GeriBildirimRozetViewModel(IGeriBildirimService servis)
    {
        _servis = servis;
    }

    /// <summary>
    /// Setting this also raises change notifications for RozetVar, RozetMetni and KartAciklamasi,
    /// because those are computed from it and have no setters of their own.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(RozetVar), nameof(RozetMetni), nameof(KartAciklamasi))]
    public partial int Okunmamis { get; private set; }

    public bool RozetVar => Okunmamis > 0;

    /// <summary>Rozette gösterilen kısa sayı; 9'dan fazlası "9+".</summary>
    public string RozetMetni => Okunmamis > 9 ? "9+" : Okunmamis.ToString(Bicim.Tr);

    public string KartAciklamasi => RozetVar
        ? $"{Okunmamis.ToString(Bicim.Tr)} talebinize yeni yanıt var"
        : "Öneri, şikâyet ve destek talepleri";

    /// <summary>Sayıyı sunucudan tazeler; hata sessizdir, rozet olduğu gibi kalır.</summary>
    public async Task YenileAsync(CancellationToken ct = default)
    {
        try
        {
            // Only a successful call overwrites the count. On any exception, cancellation
            // included, the previous value stays.
            Okunmamis = await _servis.GetOkunmamisAsync(ct);
        }
        catch
        {
        }
    }

    /// <summary>Oturum kapanınca rozet temizlenir.</summary>
    public void Sifirla() => Okunmamis = 0;
}
