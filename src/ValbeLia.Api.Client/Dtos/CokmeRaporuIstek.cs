/*
 * Seven-field request record; System.Text.Json writes each property under the lowercase-initial
 * key its JsonPropertyName attribute names.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>
/// BaslangicUtc is a plain string, so the caller fixes its time format.
/// </summary>
public sealed record CokmeRaporuIstek(
    [property: JsonPropertyName("surum")]          string Surum,
    [property: JsonPropertyName("kullanici")]      string Kullanici,
    [property: JsonPropertyName("baslangicUtc")]   string BaslangicUtc,
    [property: JsonPropertyName("pid")]            int    Pid,
    [property: JsonPropertyName("makine")]         string Makine,
    [property: JsonPropertyName("isletimSistemi")] string IsletimSistemi,
    [property: JsonPropertyName("gunlukKuyrugu")]  string GunlukKuyrugu);
