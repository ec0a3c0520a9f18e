namespace ValbeLia.Core.Models;

// Aynı ÜRÜN için gelen birden çok ham hareket satırını (farklı evrak tipleri:
// sipariş, irsaliye, fatura) TEK kart başlığı altında toplar.
//
// Birincil anahtar STOK KODU. Kodu olmayan satırlar tek bir "bilinmeyen"
// kovasında birleşir. Başlık ilk satırın isminden (yoksa kodundan) alınır;
// başlık yalnız koddan oluşuyorsa sonradan gelen ilk isimli satırın ismi
// başlık olur.
//
// Sıralama: bilinen ürünler başlığa göre Türkçe alfabetik, bilinmeyen kova
// en sonda. Kova içindeki satırlar geliş sırasını korur.
public sealed record UrunHareketGrubu(
    string Anahtar,                       // stok kodu (kovayı kimliklendirir)
    string Baslik,                        // isim, yoksa stok kodu
    string? StokKod,                      // kovanın stok kodu (bilinmeyende null)
    IReadOnlyList<StokHareket> Satirlar)
{
    public decimal ToplamNetMiktar => Satirlar.Sum(s => s.NetMiktar);

    /// <summary>
    /// Net tutar: alış satırları artı, satış satırları eksi.
    /// </summary>
    public decimal ToplamNetTutar
        => Satirlar.Sum(s => s.AlimMi ? s.GenelTutar : -s.GenelTutar);

    /// <summary>
    /// This is null only when every row lacks a date. Grupla never builds an empty group.
    /// </summary>
    public DateTime? SonTarih => Satirlar.Max(s => s.Tarih);

    /// <summary>Birim ilk dolu değerden.</summary>
    public string? Birim
        => Satirlar.Select(s => s.Birim).FirstOrDefault(b => !string.IsNullOrWhiteSpace(b));

    public const string BilinmeyenBaslik = "Ürün bilgisi yok";
    private const string BilinmeyenAnahtar = " bilinmeyen"; // boşlukla → gerçek kodlarla çakışmaz

    public static IReadOnlyList<UrunHareketGrubu> Grupla(
        IEnumerable<StokHareket> hareketler)
    {
        var anahtarlar = new List<string>();
        var kova = new Dictionary<string, List<StokHareket>>(StringComparer.Ordinal);
        var basliklar = new Dictionary<string, string>(StringComparer.Ordinal);

        foreach (var s in hareketler)
        {
            var kod = s.StokKod?.Trim();
            // Codes are trimmed first, so no real key can start with a space. Null, empty and
            // blank codes all land in the unknown bucket.
            var anahtar = string.IsNullOrWhiteSpace(kod) ? BilinmeyenAnahtar : kod;
            // A later named row replaces the title only while it still equals the code-only title.
            // The first name seen wins, and later differing names are ignored.
            if (!kova.TryGetValue(anahtar, out var liste))
            {
                liste = [];
                kova[anahtar] = liste;
                anahtarlar.Add(anahtar);
                basliklar[anahtar] = BaslikKur(kod, s.StokIsim);
            }
            else if (!string.IsNullOrWhiteSpace(s.StokIsim)
                     && !string.Equals(basliklar[anahtar], s.StokIsim.Trim(), StringComparison.Ordinal)
                     && basliklar[anahtar] == BaslikKur(kod, null))
            {
                // Kovanın geçici (yalnız-kod) başlığından isimli satır gelince
                // başlığı iyileştir.
                basliklar[anahtar] = s.StokIsim.Trim();
            }
            liste.Add(s);
        }

        // Bilinmeyen grubu listenin sonuna; gerçek ürünler başlık alfabetik.
        var scmp = StringComparer.Create(
            ValbeLia.Core.Util.Bicimler.Tr, ignoreCase: true);
        // false sorts before true, which puts the unknown bucket last. Titles compare by Turkish
        // culture ignoring case, and OrderBy is stable, so equal titles keep their first-seen
        // order.
        return anahtarlar
            .OrderBy(a => a == BilinmeyenAnahtar)
            .ThenBy(a => basliklar[a], scmp)
            .Select(a => new UrunHareketGrubu(a, basliklar[a],
                a == BilinmeyenAnahtar ? null : a, kova[a]))
            .ToList();
    }

    private static string BaslikKur(string? kod, string? isim)
    {
        if (!string.IsNullOrWhiteSpace(isim)) return isim.Trim();
        if (!string.IsNullOrWhiteSpace(kod)) return kod.Trim();
        return BilinmeyenBaslik;
    }
}
