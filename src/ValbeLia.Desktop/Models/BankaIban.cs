using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Models;

/// IBAN paylaşımı için banka + IBAN çifti.
public sealed record BankaIban(string Banka, string Iban) : IErisimAdi
{
    /// Panoya/paylaşıma giden sabit metin — cari adı + banka + IBAN.
    public string KopyalanacakMetin => IbanPaylasim.Metin(FirmaBilgileri.Unvan, Banka, Iban);

    /// <summary>
    /// Built from Banka and Iban only. The company title appears only in KopyalanacakMetin.
    /// </summary>
    public string ErisimAdi => ErisimMetni.Birlestir(Banka, Iban);
}
