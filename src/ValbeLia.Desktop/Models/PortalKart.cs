using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System.Collections.ObjectModel;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.Models;

/// <summary>
/// Ana ekrandaki portal kartı: başlık, simge, renk kaynakları, rozetler ve logolar.
/// </summary>
public sealed class PortalKart : IErisimAdi
{
    public required IslemId Islem { get; init; }
    public required string Baslik { get; init; }

    /// <summary>Kartın açıklama metni; boş bırakılabilir.</summary>
    public string Aciklama { get; set; } = string.Empty;

    public required int GlyphKodu { get; init; }
    /// <summary>
    /// GlyphKodu is a Unicode code point. ConvertFromUtf32 throws for surrogates and values above
    /// 0x10FFFF, and code points above 0xFFFF give a two-char string.
    /// </summary>
    public string Glyph => char.ConvertFromUtf32(GlyphKodu);

    public required string RenkKaynagi { get; init; }
    public required string YumusakRenkKaynagi { get; init; }

    /// <summary>Kartın açtığı sayfanın türü; yoksa null.</summary>
    public Type? HedefSayfa { get; init; }

    /// <summary>Yeni kart göstergesi; bildirim rozeti görünürken gizlenir.</summary>
    public bool Yeni { get; set; }
    /// <summary>
    /// The "new" badge shows only while the notification badge is hidden, so the two never appear
    /// together.
    /// </summary>
    public Visibility YeniRozeti => Yeni && BildirimRozeti == Visibility.Collapsed
        ? Visibility.Visible : Visibility.Collapsed;

    public string ErisimAdi => ErisimMetni.Birlestir(Baslik, Aciklama);

    /// Kart yalnızca hedef sayfası varsa açılabilir.
    public bool Aktif => HedefSayfa is not null;
    public double Opaklik => Aktif ? 1.0 : 0.5;

    /// <summary>Pasif kartlarda “Yakında” etiketi.</summary>
    public Visibility YakindaRozeti => !Aktif ? Visibility.Visible : Visibility.Collapsed;

    public string BildirimMetni { get; set; } = string.Empty;
    /// <summary>
    /// Null, empty or whitespace-only text counts as no notification.
    /// </summary>
    public Visibility BildirimRozeti => string.IsNullOrWhiteSpace(BildirimMetni)
        ? Visibility.Collapsed : Visibility.Visible;

    /// <summary>Kartta gösterilecek logoların yolları.</summary>
    public IReadOnlyList<string>? LogoYollari { get; init; }
    /// <summary>
    /// Both a null list and an empty list hide the logo strip.
    /// </summary>
    public Visibility LogoSeridi => LogoYollari is { Count: > 0 } ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>Kart şablonunun bağladığı logo resimleri.</summary>
    public ObservableCollection<ImageSource> Logolar { get; } = [];
}
