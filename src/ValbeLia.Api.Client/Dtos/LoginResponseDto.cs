/*
 * Login reply whose every member is nullable, so JSON fields the server omits deserialize as null
 * rather than failing.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ValbeLia.Api.Client.Dtos;

public sealed record LoginResponseDto(
    bool? Basarili,
    int? Id,
    string? KullaniciAdi,
    string? AdSoyad,
    string? Rol,
    string? CariKod,
    List<string>? EngellenenIslemler,
    string? Token,
    DateTime? TokenSonKullanma);
