/*
 * Stores the last seen version code, and the code and UTC time at which a version was first marked
 * seen. These decide whether release notes show and whether their link is still visible. Missing
 * or unparsable values read as 0, so IlkKurulum stays true until a code is written.
 */
using System.Globalization;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services;

public sealed class YenilikDeposu
{
    private readonly ISettingsStore _ayarlar;
    private const string SonGorulen = "last_seen_version";

    // Yenilikler bağlantısı, sürüm ilk görüldükten sonra LinkPenceresiGun gün boyunca gösterilir.
    private const string IlkGorulmeSurumu = "ilk_gorulme_vc";
    private const string IlkGorulmeZamani = "ilk_gorulme_zaman";
    private const int LinkPenceresiGun = 3;

    public YenilikDeposu(ISettingsStore ayarlar) => _ayarlar = ayarlar;

    /// <summary>Henüz hiçbir sürüm görülmemişse ilk kurulum sayılır.</summary>
    public bool IlkKurulum => Oku(SonGorulen) == 0;

    /// <summary>İlk kurulum değilse ve sürüm son görülenden yeniyse true.</summary>
    public bool Gosterilmeli(int surumKodu) => !IlkKurulum && surumKodu > Oku(SonGorulen);

    public void IlkKurulumuIsaretle(int surumKodu) => Yaz(SonGorulen, surumKodu);

    /// <summary>Sürüm görüldü olarak işaretlenir; ilk görülme zamanı bir kez kaydedilir.</summary>
    public void GorulduOlarakIsaretle(int surumKodu)
    {
        Yaz(SonGorulen, surumKodu);

        // SonGorulen is written before this check, so it is updated even when the first-seen time
        // is left alone.
        if (Oku(IlkGorulmeSurumu) == surumKodu) return;

        // Menüden tekrar açmalar penceresi yeniden başlatmasın.
        Yaz(IlkGorulmeSurumu, surumKodu);
        _ayarlar.Set(IlkGorulmeZamani,
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture));
    }

    public bool LinkGosterilmeli(int surumKodu)
    {
        // Both checks must pass: a newer last-seen code, or a first-seen record for another
        // version, hides the link.
        if (Oku(SonGorulen) != surumKodu) return false;
        if (Oku(IlkGorulmeSurumu) != surumKodu) return false;

        var ilkGorulmeMs = OkuUzun(IlkGorulmeZamani);
        if (ilkGorulmeMs <= 0) return false;

        var acikSureMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - ilkGorulmeMs;
        // Example: three days are 3 × 86,400,000 = 259,200,000 ms, so the link shows until just
        // before 72 hours after the first-seen time. A clock set earlier than that time gives a
        // negative span and also hides it.
        return acikSureMs >= 0 && acikSureMs < LinkPenceresiGun * 86_400_000L;
    }

    private int Oku(string anahtar) =>
        int.TryParse(_ayarlar.Get(anahtar), NumberStyles.Integer, CultureInfo.InvariantCulture, out var d) ? d : 0;

    private long OkuUzun(string anahtar) =>
        long.TryParse(_ayarlar.Get(anahtar), NumberStyles.Integer, CultureInfo.InvariantCulture, out var d) ? d : 0;

    private void Yaz(string anahtar, int deger) =>
        _ayarlar.Set(anahtar, deger.ToString(CultureInfo.InvariantCulture));
}
