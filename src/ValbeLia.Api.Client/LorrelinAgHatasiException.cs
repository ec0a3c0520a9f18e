namespace ValbeLia.Api.Client;

/// <summary>
/// Sunucuya hiç ulaşılamadığında (bağlantı kurulamadı, bağlantı koptu) fırlatılır.
/// <see cref="Exception.Message"/> kullanıcıya gösterilebilir Türkçe metindir.
/// </summary>
public sealed class LorrelinAgHatasiException : HttpRequestException
{
    public const string VarsayilanMesaj =
        "Sunucuya bağlanılamadı. İnternet bağlantınızı kontrol edip tekrar deneyin.";

    /// <summary>
    /// The message is always VarsayilanMesaj, and the original error is kept as InnerException.
    /// </summary>
    public LorrelinAgHatasiException(Exception? ic)
        : base(VarsayilanMesaj, ic)
    {
    }

    /// <summary>Hata ya da iç hatalarından biri ağ hatasıysa <c>true</c>.</summary>
    public static bool ZincirdeVarMi(Exception? ex)
    {
        // Walks the InnerException chain, so the error is still found after another layer wraps
        // it. A null input returns false.
        for (var e = ex; e != null; e = e.InnerException)
            if (e is LorrelinAgHatasiException)
                return true;
        return false;
    }
}
