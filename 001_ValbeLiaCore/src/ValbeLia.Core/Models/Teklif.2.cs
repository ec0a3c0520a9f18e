namespace ValbeLia.Core.Models;

public enum TeklifDurumu
{
    Bekliyor,
    SiparisOldu,
    Tamamlandi,
    Kapandi,
}
