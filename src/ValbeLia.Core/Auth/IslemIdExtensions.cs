/*
 * Turns each IslemId value into the lowercase string key that User.Engelli looks up in
 * EngellenenIslemler, so each blocked operation is checked by these keys.
 */
namespace ValbeLia.Core.Auth;

using ValbeLia.Core.Models;

/// <summary>
/// <see cref="IslemId"/> → API'nin beklediği string anahtar (`"cari"`, `"gr"`, ...).
/// <c>User.EngellenenIslemler</c> kümesi bu anahtarlarla sorgulanır.
/// </summary>
public static class IslemIdExtensions
{
    /// <summary>
    /// A value outside the listed cases, such as an integer cast to IslemId, throws
    /// ArgumentOutOfRangeException rather than returning a key. Renaming a key means Engelli no
    /// longer matches blocked entries stored under the old text.
    /// </summary>
    public static string Key(this IslemId id) => id switch
    {
        IslemId.Cari => "cari",
        IslemId.Gr => "gr",
        IslemId.Siparis => "siparis",
        IslemId.StokHareket => "stok_hareket",
        IslemId.BekleyenSiparis => "bekleyen_siparis",
        IslemId.BekleyenIrsaliye => "bekleyen_irsaliye",
        IslemId.KartTahsilat => "kart_tahsilat",
        IslemId.Katalog => "katalog",
        IslemId.Valormatik => "valormatik",
        IslemId.Iskonto => "iskonto",
        IslemId.FaturaBilgi => "fatura_bilgi",
        IslemId.Iban => "iban",
        IslemId.Konum => "konum",
        IslemId.GeriBildirim => "geri_bildirim",
        _ => throw new System.ArgumentOutOfRangeException(nameof(id), id, "Tanımsız IslemId"),
    };
}
