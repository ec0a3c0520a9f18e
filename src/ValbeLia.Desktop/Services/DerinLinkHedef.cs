/*
 * Lists the fifteen targets a deep link can name, numbered from zero.
 */
namespace ValbeLia.Desktop.Services;

public enum DerinLinkHedef
{
    CariHesaplar, SiparisVer, BekleyenSiparisler, UrunHareketlerim, KartOdeme,
    Kataloglar, Valormatik, Iskonto, FirmaFatura, FirmaIban, Konum,
    BilgilerimFatura, BilgilerimIban, BilgilerimKonum, GeriBildirim,
}
