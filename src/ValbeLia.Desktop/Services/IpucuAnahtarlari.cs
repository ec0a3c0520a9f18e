/*
 * Holds the string keys for four hints as constants, so every caller uses the same spelling.
 */
namespace ValbeLia.Desktop.Services;

public static class IpucuAnahtarlari
{
    public const string UrunTekrarSiparis = "hint_urun_tekrar_siparis";
    public const string SiparisBirimCarpani = "hint_siparis_birim_carpani";
    public const string FaturaOrijinalIndir = "hint_fatura_orijinal_indir";
    public const string EkstreIndir = "hint_ekstre_indir";
}
