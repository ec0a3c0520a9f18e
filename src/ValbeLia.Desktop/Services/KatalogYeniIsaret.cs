/*
 * Tracks which catalogs count as new or recently updated, keeping all its state in the settings
 * store. Vurgulari compares the current catalog list with stored sets of seen ids and seen stamps,
 * and stamps each newly found or changed catalog with the current UTC tick count. It then returns
 * only the catalogs whose stamp is under seven days old, split by a per-id updated flag. Kaldir
 * drops one catalog's stamp and flag. BildirimSayisi and BildirimleriGoruldu keep a separate
 * seen-stamp set for the notification count.
 */
using System.Globalization;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services;

public static class KatalogYeniIsaret
{
    private const string GorulenIdlerAnahtari = "katalog_yeni_gorulen";
    private const string GorulenDamgalarAnahtari = "katalog_gorulen_damgalar";
    private const string BildirimGorulenAnahtari = "katalog_bildirim_gorulen";
    private const string DamgaOnEki = "katalog_yeni_ts_";
    private const string GuncellendiOnEki = "katalog_guncellendi_";
    private const int GunSiniri = 7;

    public static KatalogBildirimi.Vurgular Vurgulari(ISettingsStore ayarlar, IReadOnlyList<Katalog> kataloglar)
    {
        var damgalar = KatalogBildirimi.Damgalar(kataloglar);
        var idler = kataloglar.Select(k => k.Id).ToHashSet(StringComparer.Ordinal);
        var gorulenIdler = KumeOku(ayarlar, GorulenIdlerAnahtari);
        var gorulenDamgalar = KumeOku(ayarlar, GorulenDamgalarAnahtari);

        // Ayarlar hiç yoksa bu ilk açılıştır; şimdiki katalog kümesi görülmüş olarak
        // kaydedilir ve hiçbir katalog vurgulanmaz
        if (gorulenIdler is null || gorulenDamgalar is null)
        {
            KumeYaz(ayarlar, GorulenIdlerAnahtari, idler);
            KumeYaz(ayarlar, GorulenDamgalarAnahtari, damgalar);
            return KatalogBildirimi.Vurgular.Bos;
        }

        var vurgular = KatalogBildirimi.Ayristir(kataloglar, gorulenDamgalar, gorulenIdler);
        if (vurgular.Toplam > 0 || !gorulenDamgalar.SetEquals(damgalar))
        {
            // One tick value is shared by every catalog stamped in this pass, and it is written in
            // invariant culture so that Damga can parse it back.
            var yeniDamgaTs = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            foreach (var id in vurgular.Yeni)
            {
                ayarlar.Set(DamgaOnEki + id, yeniDamgaTs);
                ayarlar.Set(GuncellendiOnEki + id, null);
            }
            foreach (var id in vurgular.Guncellenen)
            {
                ayarlar.Set(DamgaOnEki + id, yeniDamgaTs);
                ayarlar.Set(GuncellendiOnEki + id, "1");
            }
            // The union keeps the ids of catalogs that are no longer listed, while the stamp set
            // below is replaced by the current one.
            gorulenIdler.UnionWith(idler);
            KumeYaz(ayarlar, GorulenIdlerAnahtari, gorulenIdler);
            KumeYaz(ayarlar, GorulenDamgalarAnahtari, damgalar);
        }

        // Gün, sunucu tarihi değil güncelleme saatiyle hesaplanır
        var sinir = TimeSpan.FromDays(GunSiniri);
        var simdi = DateTime.UtcNow;

        var yeniSonuc = new HashSet<string>(StringComparer.Ordinal);
        var guncellenen = new HashSet<string>(StringComparer.Ordinal);
        
        // Only current ids are checked, so stale stamps of removed catalogs are never returned.
        // For example, a stamp three days old is returned, but one exactly seven days old is
        // dropped because of the >= test.
        foreach (var id in idler)
        {
            var damga = Damga(ayarlar, id);
            if (damga is not { } t)
            {
                continue;
            }

            if (simdi - t >= sinir)
            {
                continue;
            }

            // A non-null updated flag puts the id in the updated set; otherwise the stamped id
            // counts as new.
            if (ayarlar.Get(GuncellendiOnEki + id) is not null)
            {
                guncellenen.Add(id);
            }
            else
            {
                yeniSonuc.Add(id);
            }
        }
        return new KatalogBildirimi.Vurgular(yeniSonuc, guncellenen);
    }

    /// <summary>
    /// After this, Vurgulari skips the id because Damga finds no stamp, until a later pass stamps
    /// it again.
    /// </summary>
    public static void Kaldir(ISettingsStore ayarlar, string id)
    {
        ayarlar.Set(DamgaOnEki + id, null);
        ayarlar.Set(GuncellendiOnEki + id, null);
    }

    public static int BildirimSayisi(ISettingsStore ayarlar, IReadOnlyList<Katalog> kataloglar)
    {
        var gorulenler = KumeOku(ayarlar, BildirimGorulenAnahtari);
        // Returns zero until BildirimleriGoruldu has written the notification set at least once.
        return gorulenler is null
            ? 0
            : KatalogBildirimi.BildirimIdleri(kataloglar, gorulenler).Count;
    }

    public static void BildirimleriGoruldu(ISettingsStore ayarlar, IReadOnlyList<Katalog> kataloglar)
    {
        // An empty list returns early, so the stored notification set is left untouched.
        if (kataloglar.Count == 0)
        {
            return;
        }

        KumeYaz(ayarlar, BildirimGorulenAnahtari, KatalogBildirimi.Damgalar(kataloglar));
    }

    private static DateTime? Damga(ISettingsStore ayarlar, string id)
    {
        // The range check rejects non-positive values and values past DateTime.MaxValue.Ticks, so
        // the constructor cannot throw. A missing or unparsable value yields null.
        return long.TryParse(ayarlar.Get(DamgaOnEki + id), CultureInfo.InvariantCulture, out var d)
               && d > 0 && d <= DateTime.MaxValue.Ticks
            ? new DateTime(d, DateTimeKind.Utc)
            : null;
    }

    /// <summary>
    /// A missing key gives null, which Vurgulari treats as a first launch. Stored sets are
    /// newline-joined, and empty entries are skipped.
    /// </summary>
    private static HashSet<string>? KumeOku(ISettingsStore ayarlar, string anahtar)
    {
        var deger = ayarlar.Get(anahtar);
        return deger is null
            ? null
            : new HashSet<string>(deger.Split('\n', StringSplitOptions.RemoveEmptyEntries),
                StringComparer.Ordinal);
    }

    private static void KumeYaz(ISettingsStore ayarlar, string anahtar, IEnumerable<string> kume) =>
        ayarlar.Set(anahtar, string.Join('\n', kume));
}
