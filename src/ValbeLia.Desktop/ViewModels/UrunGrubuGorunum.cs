/*
 * Builds display wrappers for stock movements grouped by product. UrunGrubuGorunum wraps one
 * UrunHareketGrubu and creates a UrunHareketSatir for each of its movements. Its constructor
 * computes the header texts, the net quantity total and the search index once, so those values are
 * fixed after construction.
 */
using System.Collections.Generic;
using System.Linq;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;
using ValbeLia.Desktop.Services;
namespace ValbeLia.Desktop.ViewModels;
public sealed class UrunHareketSatir
{
    private readonly StokHareket _hareket;

    public UrunHareketSatir(StokHareket h) => _hareket = h;
    public StokHareket Kaynak => _hareket;
    /// <summary>
    /// A blank description falls back to "Stok Hareketi".
    /// </summary>
    public string Baslik => !string.IsNullOrWhiteSpace(_hareket.Aciklama) ? _hareket.Aciklama! : "Stok Hareketi";
    public bool AlimMi => _hareket.AlimMi;
    public bool IadeMi => _hareket.IadeMi;

    public string BirimFiyat => Bicim.Tl(_hareket.BirimFiyat);
    public string IskontoMetni => _hareket.IskontoGosterimi.TrimStart();
    public bool IskontoVar => _hareket.IskontoGosterimi.Length > 0;
    public string GenelTutar => Bicim.TlKurussuz(_hareket.GenelTutar);

    public string Tarih => Bicim.Tarih(_hareket.Tarih);
    /// <summary>
    /// Falls back to the movement's EvrakNo when BelgeNo is null.
    /// </summary>
    public string? BelgeNo => _hareket.BelgeNo ?? _hareket.EvrakNo;
    /// <summary>
    /// The sign comes from AlimMi: purchases get "+", everything else "-". A blank unit is left
    /// out, giving for example "+&lt;quantity&gt;" alone.
    /// </summary>
    public string MiktarMetni => (_hareket.AlimMi ? "+" : "-") + Bicim.Miktar(_hareket.Miktar) + (!string.IsNullOrWhiteSpace(_hareket.Birim) ? " " + _hareket.Birim : "");
    public string YonMetni => _hareket.HareketTipiAciklama;
}
public sealed class UrunGrubuGorunum
{
    public UrunGrubuGorunum(UrunHareketGrubu g)
    {
        Kaynak = g;
        Satirlar = g.Satirlar.Select(s => new UrunHareketSatir(s)).ToList();
        Baslik = g.Baslik;
        AltSatir = string.Join(" · ", new[] { g.StokKod, g.Satirlar.Count + " hareket" }.Where(p => !string.IsNullOrWhiteSpace(p)));
        // Units are trimmed and blanks dropped, and case is ignored, so "Kg" and "KG" count as one
        // unit.
        var birimler = g.Satirlar.Select(s => s.Birim?.Trim()).Where(b => !string.IsNullOrEmpty(b)).Select(b => b!).Distinct(System.StringComparer.OrdinalIgnoreCase).ToList();
        var net = g.ToplamNetMiktar;

        // Birden çok birim karışıksa toplam gösterilmez; birim yoksa yalnız miktar, tek birim varsa ikisi birden.
        ToplamVar = birimler.Count <= 1;
        // A net of exactly zero counts as positive.
        ToplamArtida = net >= 0;
        ToplamMetni = ToplamVar ? string.Join(" ", new[] { Bicim.Miktar(net), birimler.FirstOrDefault() }.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty;
        // Blank parts are dropped so the index has no leading space when the stock code is empty.
        AramaIndeksi = string.Join(' ', new[] { TurkceArama.Normalize(g.StokKod), TurkceArama.Normalize(g.Baslik) }.Where(p => p.Length > 0));
    }

    public UrunHareketGrubu Kaynak { get; }
    /// <summary>
    /// Reordering is offered only with a stock code; otherwise SepetIstegi carries an empty code.
    /// </summary>
    public bool TekrarSiparisVar => !string.IsNullOrWhiteSpace(Kaynak.StokKod);
    public SepetIstegi SepetIstegi => new(Kaynak.StokKod ?? string.Empty);
    public IReadOnlyList<UrunHareketSatir> Satirlar { get; }
    public string Baslik { get; }
    public string AltSatir { get; }
    public string ToplamMetni { get; }
    public bool ToplamVar { get; }
    public bool ToplamArtida { get; }

    /// <summary>
    /// Stok kodu ve başlık, aramayla aynı normalizasyondan geçmiş hâliyle.
    /// </summary>
    public string AramaIndeksi { get; }
}
