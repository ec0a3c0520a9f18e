/*
 * Wraps one FaturaSatir invoice line for display, passing its text fields through and formatting
 * the amounts and quantity with Bicim. Resim is set from outside once an image is available, and
 * its generated setter also announces ResimGoster and YerTutucuGoster, so the placeholder is
 * replaced by the picture.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media.Imaging;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Tek fatura kalem satırının görünüm katmanı (MVVM); biçimlendirme
/// <see cref="Bicim"/> üzerinden yapılır. <c>Resim</c> yüklenene kadar null kalır.
/// </summary>
public sealed partial class FaturaSatirGorunum(FaturaSatir s)
    : ObservableObject, IErisimAdi
{
    internal FaturaSatir Kalem { get; } = s;

    [NotifyPropertyChangedFor(nameof(ResimGoster), nameof(YerTutucuGoster))]
    [ObservableProperty]
    private BitmapImage? _resim;

    public bool ResimGoster => Resim is not null;
    public bool YerTutucuGoster => Resim is null;

    public bool ResimIstenebilir => Kalem.ResimVar;

    public string AramaIndeksi => Kalem.AramaIndeksi;

    public string Isim => Kalem.Isim;

    public string StokKodu => Kalem.StokKodu;

    public string NetTutar => Bicim.Tl(Kalem.NetTutar);

    /// <summary>
    /// The unit is appended after a space only when it is not blank; otherwise only the formatted
    /// quantity is shown.
    /// </summary>
    public string MiktarMetni => !string.IsNullOrWhiteSpace(Kalem.Birim)
        ? Bicim.Miktar(Kalem.Miktar) + " " + Kalem.Birim
        : Bicim.Miktar(Kalem.Miktar);

    public string BirimFiyat => Bicim.Tl(Kalem.BirimFiyat);

    public string IskontoOzeti => Kalem.IskontoOzeti;

    public bool BorcMu => Kalem.CariBorcMu;

    /// <summary>
    /// Combines the six displayed values, in this order, into one text for accessibility.
    /// </summary>
    public string ErisimAdi => ErisimMetni.Birlestir(new[]
    {
        Isim, StokKodu, MiktarMetni, BirimFiyat, IskontoOzeti, NetTutar
    });
}
