/*
 * Immutable record with seven strings plus a nullable decimal and int that may be absent.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record PosOdemeDurumSorguDto(
    string OrderId,
    string Durum,
    string Mesaj,
    decimal? Tutar,
    int? Taksit,
    string KartSon4,
    string KartTipi,
    string BankaAuthCode,
    string Zaman);
