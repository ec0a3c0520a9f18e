namespace ValbeLia.Api.Client.Dtos;

/// <summary>Müşterinin düzenleyebildiği firma alanları.</summary>
public sealed record FirmaBilgisiGuncelleDto(string Adres, string Ilce, string Telefon);
