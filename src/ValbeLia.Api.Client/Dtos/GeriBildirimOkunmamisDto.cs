/*
 * Carries one integer count, Sayi, as an immutable value-equality record.
 */
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record GeriBildirimOkunmamisDto(int Sayi);
