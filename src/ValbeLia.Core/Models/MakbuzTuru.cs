namespace ValbeLia.Core.Models;

/// <summary>Kayıtlı/geçmiş ödemenin yöntemi.</summary>
public enum MakbuzTuru
{
    /// <summary>
    /// Nakit is value 0 and the default. Reordering the members changes each one's numeric value.
    /// </summary>
    Nakit,
    Kart,
    Cek,
    Senet,
}
