/*
 * Defines immutable records for cart lines and for a draft that holds those lines with a note.
 * SiparisTaslakDeposu keeps at most one draft in memory and swaps the whole reference under a lock
 * on every write or clear.
 */
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services;

/// <summary>Tek bir sepet satırı.</summary>
public sealed record SiparisTaslakSatiri(
    string StokKod,
    string StokIsim,
    string Birim,
    string MiktarMetni,
    decimal BirimFiyat,
    decimal BrutFiyat,
    IReadOnlyList<decimal> IskontoOranlari,
    decimal KdvOrani,
    bool FiyatBulundu,
    string Birim2Ad,
    decimal Birim2Carpan,
    string Birim3Ad,
    decimal Birim3Carpan,
    bool BirimUygulandi);

/// <summary>Bir açıklama ile birlikte sepet satırları.</summary>
public sealed record SiparisTaslagi(
    IReadOnlyList<SiparisTaslakSatiri> Satirlar,
    string Aciklama,
    long SiradakiId,
    string IstekKimligi);

/// <summary>
/// Bellek içi (process ömrü) sepet.
/// </summary>
public sealed class SiparisTaslakDeposu
{
    /// <summary>
    /// Guards the single reference so concurrent reads, writes and clears see either the old or the
    /// new draft.
    /// </summary>
    private readonly object _kilit = new();
    /// <summary>
    /// Null means there is no draft, both at start and after Temizle.
    /// </summary>
    private SiparisTaslagi? _taslak;

    public SiparisTaslagi? Oku()
    {
        lock (_kilit)
        {
            return _taslak;
        }
    }

    public void Yaz(SiparisTaslagi taslak)
    {
        lock (_kilit)
        {
            _taslak = taslak;
        }
    }

    public void Temizle()
    {
        lock (_kilit)
        {
            _taslak = null;
        }
    }
}
