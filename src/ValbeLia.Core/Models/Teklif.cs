using System;
using System.Globalization;

namespace ValbeLia.Core.Models;

/// <summary>
/// Tek bir teklifin/sipariş başlık özeti. Kalemler (`TeklifKalemi`) burada
/// değil.
/// </summary>
/// <param name="Seri">Belge serisinin harf kodu.</param>
/// <param name="Sira">Seri içindeki sıra numarası.</param>
/// <param name="Tarih">Belge tarihi — null olabilir.</param>
/// <param name="SatirSayisi">Kalem sayısı.</param>
/// <param name="GenelToplam">Belgenin genel toplamı.</param>
/// <param name="Durum">Belgenin teklif/sipariş durumu.</param>
public sealed record Teklif(
    string Seri,
    int Sira,
    DateTime? Tarih,
    int SatirSayisi,
    decimal GenelToplam,
    TeklifDurumu Durum)
{
    /// <summary>
    /// <c>(Seri, Sira)</c> birleşiminden oluşan anahtar.
    /// Format: <c>"&lt;SERI&gt;|&lt;SIRA&gt;"</c>.
    /// </summary>
    public string Anahtar => $"{Seri}|{Sira}";

    /// <summary>
    /// Kullanıcıya gösterilen belge numarası (<c>"SERI-SIRA"</c>). Seri boş ise
    /// yalnızca sıra numarasıyla üretilir.
    /// </summary>
    public string BelgeNo =>
        Seri.Length > 0
            ? $"{Seri}-{Sira}"
            : Sira.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Seri dolu ve sıra pozitif ise belgenin kalemlerine gidilebilir.
    /// </summary>
    public bool KalemlereGidilebilir => Seri.Length > 0 && Sira > 0;
}
