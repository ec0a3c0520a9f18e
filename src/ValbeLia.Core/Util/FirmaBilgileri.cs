/*
 * Holds the firm's fixed contact and tax details as constants and joins all seven, in declaration
 * order, into one shareable text.
 */
namespace ValbeLia.Core.Util;

public static class FirmaBilgileri
{
    public const string Unvan = "ÖRNEK TİCARET A.Ş.";
    public const string Adres1 = "ÖRNEK MAH. 1. SK. NO:1";
    public const string Adres2 = "MERKEZ / ÖRNEKKENT";
    public const string VergiDairesi = "ÖRNEK VERGİ DAİRESİ";
    public const string VergiNo = "0000000000";
    public const string EPosta = "info@ornekfirma.example";
    public const string Telefon = "0 000 000 00 00";

    /// <summary>
    /// Built once at type initialization; Environment.NewLine makes the separator platform
    /// dependent (CRLF on Windows, LF elsewhere).
    /// </summary>
    public static string PaylasilacakMetin { get; } = string.Join(
        Environment.NewLine,
        [
            Unvan,
            Adres1,
            Adres2,
            VergiDairesi,
            VergiNo,
            EPosta,
            Telefon,
        ]);
}
