using CommunityToolkit.Mvvm.ComponentModel;
using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

namespace ValbeLia.Desktop.ViewModels;

/// <summary>
/// Kart Ödemeleri ekranındaki tek satır. Kaynak modelin sunum karşılığı:
/// tarih zaten formatlanmış geliyor, tutar para biçimine çevriliyor.
/// Her satırın kendi PDF indirme durumu var.
/// </summary>
public sealed partial class KartOdemeSatir : ObservableObject, IErisimAdi
{
    public KartOdemeSatir(KartOdemem k)
    {
        Kaynak = k;
    }

    public KartOdemem Kaynak { get; }

    /// <summary>Satırın kendi PDF isteği sürüyor mu?</summary>
    [ObservableProperty]
    public partial bool PdfIndiriliyor { get; set; }

    public string Anahtar => Kaynak.Anahtar;
    /// <summary>
    /// Formatted again on each read, from Kaynak.Tutar.
    /// </summary>
    public string Tutar => Bicim.Tl(Kaynak.Tutar);
    public string Tarih => Kaynak.FormatlanmisTarih;
    public bool MakbuzVarMi => Kaynak.MakbuzVarMi;
    public string AltBilgi => Kaynak.AltBilgi;
    /// <summary>
    /// Returns empty when AciklamaGosterilsin is false, so ErisimAdi never reads a hidden
    /// description.
    /// </summary>
    public string Aciklama => Kaynak.AciklamaGosterilsin ? Kaynak.Aciklama : "";

    /// <summary>Erişilebilirlik metni — ekran okuyucuya okutulacak tek cümle (A11y).</summary>
    public string ErisimAdi => ErisimMetni.Birlestir(Tarih, Tutar, AltBilgi, Aciklama);
}
