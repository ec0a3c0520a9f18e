namespace ValbeLia.Api.Client.Dtos
{
    /// <summary>
    /// Firma bilgisi nesnesi.
    /// </summary>
    public sealed record FirmaBilgisiDto(
        string? Kod,
        string? Unvan,
        string? Adres,
        string? Ilce,
        string? Il,
        string? VergiDairesi,
        string? VergiNo,
        string? Telefon,
        string? EPosta,
        bool? Duzenlenebilir = null
    );

    /// <summary>
    /// Fatura satırı nesnesi.
    /// </summary>
    public sealed record FaturaSatirDto(
        string? SatirGuid,
        int? EvrakTip,
        string? StokKodu,
        string? Isim,
        decimal? Miktar,
        string? Birim,
        decimal? BirimFiyat,
        decimal? BrutTutar,
        decimal? IskontoToplamTutar,
        decimal? NetTutar,
        decimal? GenelTutar,
        decimal? Iskonto1Oran,
        decimal? Iskonto2Oran,
        decimal? Iskonto3Oran,
        decimal? Iskonto4Oran,
        decimal? Iskonto1Tutar,
        decimal? Iskonto2Tutar,
        decimal? Iskonto3Tutar,
        decimal? Iskonto4Tutar,
        decimal? KdvOrani,
        decimal? KdvTutar,
        string? Aciklama,
        string? VergiKodu,
        string? ResimDamga = null
    );
}
