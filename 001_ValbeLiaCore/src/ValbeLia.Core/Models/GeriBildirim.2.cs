namespace ValbeLia.Core.Models;

public enum GeriBildirimDurum
{
    Acik,
    Cevaplandi,
    Cozuldu,
}
