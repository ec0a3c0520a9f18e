namespace ValbeLia.Core.Models;

/// <summary>
/// Kullanıcıya bağlı müşteri cari hesabı. <see cref="TaslakTutari"/>, cariye kesilmiş ama
/// muhasebeye henüz işlenmemiş TL taslak faturaların toplamıdır.
/// </summary>
public sealed record MusteriCari(
    string Kod,
    string Unvan,
    decimal Bakiye,
    decimal TaslakTutari)
{
    /// <summary>Bekleyen (taslak) faturalar düşülmüş bakiye.</summary>
    public decimal EtkinBakiye => Bakiye - TaslakTutari;
}
