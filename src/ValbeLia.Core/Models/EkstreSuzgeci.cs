using ValbeLia.Core.Util;

namespace ValbeLia.Core.Models;

/// <summary>
/// Grupları ve taslakları Türkçe-farkındalıklı arama metni ile eşleştirir.
/// </summary>
public static class EkstreSuzgeci
{
    /// <summary>
    /// Not used by any member shown here.
    /// </summary>
    public const int FiltreEsigi = 6;

    /// <summary>
    /// <paramref name="arama"/> metninin bütün parçalarını içeren grupları döndürür.
    /// Boş metinde aynı liste yeniden döndürülür, kopyalanmaz.
    /// </summary>
    public static IReadOnlyList<HareketGrubu> Suz(
        IReadOnlyList<HareketGrubu> tumGruplar,
        string arama)
    {
        var olcut = Olcut(arama);
        // A search with no parts gives no criterion. The caller's own list is then returned as is,
        // and any other search builds a new list.
        return olcut is null ? tumGruplar : tumGruplar.Where(olcut).ToList();
    }

    /// <summary>
    /// <paramref name="arama"/> metni parçalanır ve her parçanın grubun arama indeksinde
    /// bulunmasını denetleyen bir ölçüt döner; parça yoksa null.
    /// </summary>
    public static Func<HareketGrubu, bool>? Olcut(string arama)
    {
        var parcalar = TurkceArama.Parcala(arama);
        if (parcalar.Length == 0)
        {
            return null;
        }
        // The search is split once, outside the lambda, and reused for every group. A group
        // matches only if every part occurs in its index.
        return g => TurkceArama.IcerirHepsi(g.AramaIndeksi, parcalar);
    }

    /// <summary>Taslaklar için aynı denetim.</summary>
    public static Func<TaslakFatura, bool>? TaslakOlcut(string arama)
    {
        var parcalar = TurkceArama.Parcala(arama);
        if (parcalar.Length == 0)
        {
            return null;
        }
        // Keep this in step with Olcut so that groups and drafts are split and matched the same
        // way.
        return f => TurkceArama.IcerirHepsi(f.AramaIndeksi, parcalar);
    }
}
