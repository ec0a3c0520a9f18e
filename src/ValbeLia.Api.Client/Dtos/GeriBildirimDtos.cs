/*
 * Records for feedback tickets exchanged with the API: list summaries, a detail with its message
 * thread, and requests that open a ticket or add a message. Dates stay as text, and most response
 * fields are nullable.
 */
using System.Collections.Generic;

namespace ValbeLia.Api.Client.Dtos;

/// <summary>Talep listesindeki özet satır. Tarihler ISO metin olarak gelir.</summary>
public sealed record GeriBildirimOzetDto(
    long Id,
    string? Kategori,
    string? Baslik,
    string? Durum,
    string? SonMesajOnizleme,
    string? SonMesajTarihi,
    int OkunmamisSayisi);

/// <summary>
/// Full ticket view; Mesajlar can be null, not only empty.
/// </summary>
public sealed record GeriBildirimDetayDto(
    long Id,
    string? Kategori,
    string? Baslik,
    string? Durum,
    List<GeriBildirimMesajDto>? Mesajlar);

/// <summary>GelistiriciMi: mesajı destek ekibi yazdı.</summary>
public sealed record GeriBildirimMesajDto(
    long Id,
    bool GelistiriciMi,
    string? Icerik,
    string? OlusturmaTarihi);

public sealed record GeriBildirimOlusturIstekDto(string Kategori, string Icerik, string CihazMeta);

public sealed record GeriBildirimOlusturYanitDto(long Id);

public sealed record GeriBildirimMesajIstekDto(string Icerik);
