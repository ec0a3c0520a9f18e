/*
 * Wraps a Urun for list display: Ad shows its name, AltSatir joins the non-blank code and unit
 * with a middle dot, and ErisimAdi combines both.
 */
using System.Linq;
using ValbeLia.Core.Models;

namespace ValbeLia.Desktop.ViewModels;

public sealed class UrunSatir : IErisimAdi
{
    public UrunSatir(Urun urun)
    {
        Kaynak = urun;
    }

    public Urun Kaynak { get; }

    public string Ad => Kaynak.Isim;

    public string AltSatir => string.Join(" · ", new[] { Kaynak.Kod, Kaynak.Birim }.Where(p => !string.IsNullOrWhiteSpace(p)));
    public string ErisimAdi => ErisimMetni.Birlestir(Ad, AltSatir);
}
