namespace ValbeLia.Desktop.Models;

/// <summary>
/// Fatura kalemleri sayfası gezinim argümanı: seçili faturanın kimliği, tarihi ve belge numarası.
/// </summary>
public sealed record FaturaKalemleriArg(
    string FaturaGuid,
    string Tarih,
    string BelgeNo);
