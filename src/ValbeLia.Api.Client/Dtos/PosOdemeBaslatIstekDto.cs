/*
 * Immutable request record whose JSON attributes fix lower-camel wire names regardless of
 * serializer naming policy, and whose ToString masks the card fields.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record PosOdemeBaslatIstekDto(
    [property: JsonPropertyName("bankaPosAyarId")] int BankaPosAyarId,
    [property: JsonPropertyName("cariKod")] string CariKod,
    [property: JsonPropertyName("tutar")] decimal Tutar,
    [property: JsonPropertyName("taksit")] int Taksit,
    [property: JsonPropertyName("kartSahibi")] string KartSahibi,
    [property: JsonPropertyName("pan")] string Pan,
    [property: JsonPropertyName("expiry")] string Expiry,
    [property: JsonPropertyName("cvv2")] string Cvv2)
{
    /// <summary>
    /// Replaces the generated ToString so that Expiry and Cvv2 always print as ***. Pan keeps only
    /// its last four characters, so 4111111111111111 becomes ***1111, and a null or shorter Pan
    /// shows just ***.
    /// </summary>
    public override string ToString() =>
        $"PosOdemeBaslatIstekDto(BankaPosAyarId={BankaPosAyarId}, CariKod={CariKod}, " +
        $"Tutar={Tutar}, Taksit={Taksit}, " +
        $"KartSahibi={KartSahibi}, Pan=***{(Pan != null && Pan.Length >= 4 ? Pan.Substring(Pan.Length - 4) : string.Empty)}, " +
        "Expiry=***, Cvv2=***)";
}
