using System.Text.RegularExpressions;

namespace ValbeLia.Core.Models;

/// <summary>
/// Cari ekstresinin bakiye zincirini yürütür: resmî hareketler ve taslak faturalar
/// tarih sırasıyla harmanlanır, her satıra o andaki bakiye yazılır.
/// </summary>
public static partial class EkstrePdfZinciri
{
    /// <summary>
    /// İlk hareketin ERP bakiyesinden o hareketin Borc − Alacak etkisini geri alarak
    /// devir bakiyesini bulur; liste boşsa ya da bakiye gelmediyse 0 döner.
    /// </summary>
    public static decimal Devir(IReadOnlyList<CariHareket> hareketler)
    {
        var ilk = hareketler.Count > 0 ? hareketler[0] : null;
        if (ilk?.Bakiye is not { } bakiye)
        {
            return 0m;
        }
        // Example: first Bakiye 1000, Borc 200 and Alacak 50 give a carried-over balance of 850.
        return bakiye - ilk.Borc + ilk.Alacak;
    }

    /// <summary>GİB belge numarasındaki seri/yıl ve sıra hanelerini ayırır.</summary>
    public static (string Yil, string Sira) GibBelgeNoParcala(string? belgeNo)
    {
        var belge = belgeNo?.Trim() ?? string.Empty;
        var eslesme = GibBelgeNo().Match(belge);
        // Example: "ABC2024000000123" gives ("ABC2024", "123"). An all-zero sequence gives an
        // empty sira, and a non-match returns the trimmed input whole.
        return eslesme.Success
            ? (eslesme.Groups[1].Value, eslesme.Groups[2].Value.TrimStart('0'))
            : (belge, string.Empty);
    }

    /// <summary>
    /// Three letters or digits plus four digits, then at least one more digit.
    /// </summary>
    [GeneratedRegex(@"^([A-Za-z0-9]{3}[0-9]{4})([0-9]+)$")]
    private static partial Regex GibBelgeNo();

    public static IReadOnlyList<EkstrePdfSatiri> Olustur(
        IReadOnlyList<CariHareket> hareketler,
        IReadOnlyList<TaslakFatura> taslaklar,
        decimal devir)
    {
        var bakiye = devir;
        var tlBekleyen = 0m;

        var sonuc = new List<EkstrePdfSatiri>();
        foreach (var satir in EkstreHarmani.Olustur(hareketler, h => h.Tarih, taslaklar))
        {
            // Drafts never move bakiye. TL drafts build up in tlBekleyen, which is subtracted from
            // every balance shown afterwards.
            if (satir.Taslak is { TlSayilir: var tlMi } taslak)
            {
                if (tlMi)
                {
                    tlBekleyen += taslak.Tutar ?? 0m;
                }
                // The missing side is null!, so readers must check which of Hareket and Taslak is
                // set.
                sonuc.Add(new EkstrePdfSatiri(null!, taslak, bakiye - tlBekleyen, tlMi));
                continue;
            }

            // An ERP balance resets the chain and discards any drift from earlier Borc − Alacak
            // sums.
            var hareket = satir.Hareket;
            // ERP'nin kayıtlı bakiyesi varsa zincir oradan devam eder; yoksa
            // önceki bakiyeye Borc − Alacak eklenir.
            bakiye = hareket.Bakiye ?? bakiye + hareket.Borc - hareket.Alacak;
            sonuc.Add(new EkstrePdfSatiri(hareket, null!, bakiye - tlBekleyen, BakiyeyeGirdi: true));
        }

        return sonuc;
    }

}
