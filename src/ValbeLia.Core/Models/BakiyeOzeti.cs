/*
 * Works out a balance's state and builds a daily balance series for the last six months. Durum
 * rounds the balance to kuruş and picks a state, and Aciklama turns that state into a label.
 * Hesapla gathers each day's net change from the account movement lists and the draft invoices. It
 * then walks back from the current balance to rebuild every earlier day's balance.
 */
namespace ValbeLia.Core.Models;

public static class BakiyeDurumuExtensions
{
    /// <summary>
    /// Kuruşa yuvarlanmış bakiyeye göre durum.
    /// </summary>
    public static BakiyeDurumu Durum(this decimal bakiye)
    {
        // The rounding uses default banker's rounding, so 0.005 becomes 0.00 and counts as Sifir.
        var kurusYuvarlanmis = Math.Round(bakiye, 2);
        if (kurusYuvarlanmis > 0m) return BakiyeDurumu.Borclu;
        if (kurusYuvarlanmis < 0m) return BakiyeDurumu.Alacakli;
        return BakiyeDurumu.Sifir;
    }

    /// <summary>
    /// Duruma ait etiket.
    /// </summary>
    public static string Aciklama(this BakiyeDurumu durum) => durum switch
    {
        BakiyeDurumu.Borclu => "Borcunuz",
        BakiyeDurumu.Alacakli => "Alacağınız",
        _ => "Bakiyeniz yok",
    };
}

/// <summary>
/// Güncel bakiye ve son aylara ait günlük bakiye serisi.
/// </summary>
public sealed record BakiyeOzeti(
    decimal Bakiye,
    IReadOnlyList<decimal> Seri)
{
    public const int AySayisi = 6;

    public BakiyeDurumu Durum => Bakiye.Durum();

    public decimal GosterilenTutar => Math.Abs(Bakiye);

    /// <summary>
    /// This is true only when the series holds both a negative and a positive value, meaning the
    /// balance crossed zero.
    /// </summary>
    public bool SifiriKesiyor => Seri.Count >= 2 && Seri.Min() < 0m && Seri.Max() > 0m;

    /// <summary>
    /// Bugünden 6 ay geriye günlük bakiye serisi; hareketler burada
    /// EkstreSirasi ile kronolojik artan sıraya konur.
    /// </summary>
    public static BakiyeOzeti Hesapla(
        decimal guncelBakiye,
        IReadOnlyList<IReadOnlyList<CariHareket>> cariHareketleri,
        IReadOnlyList<TaslakFatura>? taslaklar = null,
        DateOnly? bugunDegeri = null)
    {
        // Yerel saate göre bugün.
        var bugun = bugunDegeri ?? DateOnly.FromDateTime(DateTime.Today);
        var baslangic = bugun.AddMonths(-AySayisi);

        // Serinin son günü bugündür.
        var aralik = bugun.DayNumber - baslangic.DayNumber;
        if (aralik < 1)
        {
            return new BakiyeOzeti(guncelBakiye, Array.Empty<decimal>());
        }

        // Index 0 is baslangic and index aralik is today, so the array holds aralik + 1 days.
        var gunlukDegisim = new decimal[aralik + 1];

        foreach (var hareketler in cariHareketleri)
        {
            var kronolojik = EkstreSirasi.KronolojikArtan(hareketler);
            for (var i = 0; i < kronolojik.Count; i++)
            {
                var hareket = kronolojik[i];
                if (hareket.Tarih is not { } t) continue;

                var tarih = DateOnly.FromDateTime(t);
                if (tarih < baslangic || tarih > bugun) continue;

                // The previous movement is used even when it falls before baslangic, so the first
                // movement in the window still gets a balance difference.
                var oncekiBakiye = i > 0 ? kronolojik[i - 1].Bakiye : null;
                // For example, a previous Bakiye of 100 and a current one of 150 give a change of
                // 50. When either balance is missing, Borc minus Alacak is used instead.
                var ciro = hareket.Bakiye is { } bakiye && oncekiBakiye is { } onceki ? bakiye - onceki : hareket.Borc - hareket.Alacak;
                gunlukDegisim[tarih.DayNumber - baslangic.DayNumber] += ciro;
            }
        }

        // TL sayılan taslak faturaların tutarı ilgili günün değişiminden düşülür.
        foreach (var taslak in taslaklar ?? Array.Empty<TaslakFatura>())
        {
            if (!taslak.TlSayilir || taslak.Tarih is not { } t) continue;

            var tarih = DateOnly.FromDateTime(t);
            if (tarih < baslangic || tarih > bugun) continue;

            // A null Tutar subtracts nothing.
            gunlukDegisim[tarih.DayNumber - baslangic.DayNumber] -= taslak.Tutar ?? 0m;
        }

        var seri = new decimal[aralik + 1];
        seri[aralik] = guncelBakiye;
        // For example, with seri[aralik] = 500 and a change of 50 today, yesterday becomes 450.
        // The change on index 0 is never read.
        for (var gun = aralik - 1; gun >= 0; gun--)
        {
            seri[gun] = seri[gun + 1] - gunlukDegisim[gun + 1];
        }

        return new BakiyeOzeti(guncelBakiye, seri);
    }
}
