/*
 * Declares immutable positional records that carry request and reply data: one request holds a
 * list of code-and-quantity lines, and another lists lines keyed by series, sequence and line
 * number.
 */
using System;
using System.Collections.Generic;

namespace ValbeLia.Api.Client.Dtos;

public sealed record SiparisOlusturSatirDto(string StokKod, decimal Miktar);

public sealed record SiparisOlusturIstekDto(string? Aciklama,
                                            string? IstekKimligi,
                                            List<SiparisOlusturSatirDto> Satirlar);

/// <summary>
/// Every field defaults to null, so a reply missing any value still constructs.
/// </summary>
public sealed record SiparisOlusturYanitDto(
    string? Seri = null,
    int? Sira = null,
    int? SatirSayisi = null,
    decimal? GenelToplam = null);

/// <summary>
/// Uid defaults to null, so callers can identify a line by the other three values alone.
/// </summary>
public sealed record SiparisIptalSatirDto(string Seri,
                                          int Sira,
                                          int SatirNo,
                                          Guid? Uid = null);

public sealed record SiparisIptalIstekDto(List<SiparisIptalSatirDto> Satirlar);

public sealed record SiparisIptalYanitDto(int? IptalEdilen);
