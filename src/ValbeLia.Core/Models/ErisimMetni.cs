namespace ValbeLia.Core.Models;

/// <summary>
/// Erişim bilgisi parçalarını tek metin haline getirir.
/// </summary>
public static class ErisimMetni
{
    /// <summary>Boş olmayan parçaları sırasıyla virgülle birleştirir.</summary>
    public static string Birlestir(params string?[] parcalar)
        => string.Join(", ", parcalar.Where(p => !string.IsNullOrWhiteSpace(p)));
}
