namespace ValbeLia.Core.Models;

/// <summary>
/// Ekstre isteğindeki muhasebe merkezi (srmrk) kodu: temizleme ve sunucunun merkezi reddetmesinin
/// kullanıcıya açıklanması.
/// </summary>
public static class MerkezReddi
{
    /// <summary>Seçilen merkez cariye ait değilse sunucunun 400 yanıtındaki <c>kod</c> değeri.</summary>
    private const string MerkezGecersizKodu = "MERKEZ_GECERSIZ";

    /// <summary>
    /// Returned only when a center was selected, the status is 400 and the body code matches
    /// exactly (ordinal, case-sensitive). Every other combination gives null.
    /// </summary>
    private const string RedMesaji =
        "Seçtiğiniz merkez bu hesaba bağlı görünmüyor; ekstrenin hangi firmanıza ait olduğu ayırt edilemedi. " +
        "Hesap listesini yenileyip merkezi yeniden seçin.";

    /// <summary>Kırpılmış merkez kodu; boşsa null.</summary>
    public static string? Temizle(string? merkezKodu)
        => string.IsNullOrWhiteSpace(merkezKodu) ? null : merkezKodu.Trim();

    /// <summary>
    /// Sunucu seçili merkezi reddettiyse (HTTP 400 ve gövde kodu <see cref="MerkezGecersizKodu"/>)
    /// kullanıcıya gösterilecek metin; başka her hatada null.
    /// </summary>
    public static string? Mesaj(int? httpKodu, string? govdeKodu, bool merkezSecili)
        => merkezSecili
           && httpKodu == 400
           && govdeKodu == MerkezGecersizKodu
            ? RedMesaji
            : null;
}
