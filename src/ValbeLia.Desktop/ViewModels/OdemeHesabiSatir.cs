namespace ValbeLia.Desktop.ViewModels;

using ValbeLia.Core.Models;
using ValbeLia.Desktop.Services;

/// <summary>Toplu/borç/POS-ödeme seçim ekranındaki bir hesap satırı.</summary>
public sealed class OdemeHesabiSatir : IErisimAdi
{
    public OdemeHesabiSatir(HesapSatiri h, bool secili)
    {
        // Kod, Bakiye, Durum and GrMi are read through Kaynak on every access rather than stored.
        Kaynak = h;
        Secili = secili;
    }

    /// <summary>Hesap özeti satırı.</summary>
    public HesapSatiri Kaynak { get; }

    /// <summary>Hesap kodu (satır başlığı).</summary>
    public string Kod => Kaynak.Baslik;

    public bool GrMi => Kaynak.GrMi;

    /// <summary>Gösterilen bakiye (TL biçiminde).</summary>
    public string Bakiye => Bicim.Tl(Kaynak.GosterilenTutar);

    /// <summary>Borç/alacak/dengede etiketi (bkz. <see cref="BakiyeDurumu"/>).</summary>
    public string DurumMetni => Kaynak.Durum.Aciklama();

    /// <summary>Satırın bakiye durumu (bkz. <see cref="DurumMetni"/>).</summary>
    public BakiyeDurumu Durum => Kaynak.Durum;

    /// <summary>
    /// Set only in the constructor, so changing the selection means building a new row; ErisimAdi
    /// adds "seçili" only while this is true.
    /// </summary>
    public bool Secili { get; }

    /// <summary>Erişilebilirlik adı: kod, durum, bakiye ve seçim bilgisi.</summary>
    public string ErisimAdi => ErisimMetni.Birlestir(Kod, DurumMetni, Bakiye,
        Secili ? "seçili" : null);
}
