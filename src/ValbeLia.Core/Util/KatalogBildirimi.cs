using ValbeLia.Core.Models;

namespace ValbeLia.Core.Util;

/// <summary>
/// Katalogların "yeni" / "güncellendi" işaretleri. Damga, katalog kimliği ile sürümünden oluşur;
/// sürüm değişince damga da değişir.
/// </summary>
public static class KatalogBildirimi
{
    /// <summary>Yeni eklenen ve güncellenen katalogların kimlikleri.</summary>
    public sealed record Vurgular(IReadOnlySet<string> Yeni, IReadOnlySet<string> Guncellenen)
    {
        /// <summary>
        /// Shared instance for the case with nothing to highlight. Its sets are exposed as
        /// read-only.
        /// </summary>
        public static readonly Vurgular Bos = new(new HashSet<string>(), new HashSet<string>());

        public int Toplam => Yeni.Count + Guncellenen.Count;
    }

    /// <summary>"{Id}|{Versiyon}" damgası.</summary>
    private static string Damga(Katalog katalog) => katalog.Id + "|" + katalog.Versiyon;

    /// <summary>
    /// Ordinal comparison. Two catalogs with the same id and version collapse into one stamp.
    /// </summary>
    public static HashSet<string> Damgalar(IReadOnlyList<Katalog> kataloglar)
        => kataloglar.Select(Damga).ToHashSet(StringComparer.Ordinal);

    /// <summary>
    /// Kimliği hiç görülmemiş katalog yenidir; kimliği görülmüş ama damgası görülmemiş katalog
    /// güncellenmiştir.
    /// </summary>
    public static Vurgular Ayristir(
        IReadOnlyList<Katalog> kataloglar, HashSet<string> gorulenDamgalar, HashSet<string> gorulenIdler)
    {
        var yeni = new HashSet<string>(StringComparer.Ordinal);
        var guncellenen = new HashSet<string>(StringComparer.Ordinal);
        foreach (var k in kataloglar)
        {
            // The id check comes first, so a catalog never seen counts as new even if its stamp
            // exists. Each id lands in at most one set.
            if (!gorulenIdler.Contains(k.Id)) yeni.Add(k.Id);
            else if (!gorulenDamgalar.Contains(Damga(k))) guncellenen.Add(k.Id);
        }
        return new Vurgular(yeni, guncellenen);
    }

    /// <summary>Damgası henüz görülmemiş (yeni ya da güncellenmiş) katalogların kimlikleri.</summary>
    public static HashSet<string> BildirimIdleri(IReadOnlyList<Katalog> kataloglar, HashSet<string> gorulen)
        => kataloglar.Where(k => !gorulen.Contains(Damga(k))).Select(k => k.Id).ToHashSet(StringComparer.Ordinal);
}
