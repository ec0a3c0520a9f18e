/*
 * Immutable record of five string values, compared by value rather than reference.
 */
namespace ValbeLia.Api.Client.Dtos;

public sealed record PosOdeme3dBaslatYanitDto(
    string OrderId,
    string Html3dForm,
    string BasariUrl,
    string HataUrl,
    string ExpiresAt);
