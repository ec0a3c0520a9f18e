/*
 * Keeps a product catalog between runs. Yaz maps each Urun into a private record, serializes it to
 * a temporary file, then moves that file over the real one. Oku reverses the mapping. Yaz and Sil
 * share one lock, so a write and a delete never interleave, while Oku takes no lock. An empty
 * product list counts as no catalog in both directions.
 */
using System.Text.Json;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Data;

/// <summary>Ürün kataloğunu yerel uygulama verisinde JSON olarak saklar. Şema sürüm alanı + uyumsuzlukta silip yeniden kurma, atomik kaydet. Önbellektir — hata/eksik dosyada sistem çalışmaya devam eder.</summary>
public sealed class UrunKatalogDeposu : IUrunKatalogDeposu
{
    private const int Sema = 2;
    private const string DosyaAdi = "urun-katalog.json";

    private sealed record KatalogKaydi(int Sema, string? Surum, IReadOnlyList<UrunKaydi> Urunler);

    private sealed record UrunKaydi(string Kod, string Isim, string? Birim, string? Birim2Ad, decimal Birim2Carpan, string? Birim3Ad, decimal Birim3Carpan);

    private readonly string _dosya;
    private readonly string _gecici;
    private readonly object _yazmaKilidi = new();

    public UrunKatalogDeposu()
    {
        var dizin = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ValbeLia");
        Directory.CreateDirectory(dizin);
        _dosya = Path.Combine(dizin, DosyaAdi);
        // The temporary file sits beside the target in the same directory, so the move in Yaz
        // stays within one folder.
        _gecici = _dosya + ".tmp";
    }

    public UrunKatalogu? Oku()
    {
        try
        {
            if (!File.Exists(_dosya)) return null;

            KatalogKaydi? kayit;
            using (var akis = File.OpenRead(_dosya))
                kayit = JsonSerializer.Deserialize<KatalogKaydi>(akis);
            if (kayit is null) return null;
            // A file written under another schema number is deleted before null is returned, so
            // the next Yaz starts from scratch; for example, a file with Sema 1 read by this code,
            // where Sema is 2, is removed.
            if (kayit.Sema != Sema) { Sil(); return null; }

            var urunler = kayit.Urunler
                .Select(u => new Urun(u.Kod, u.Isim, u.Birim,
                    u.Birim2Ad, u.Birim2Carpan, u.Birim3Ad, u.Birim3Carpan))
                .ToList();
            // A blank or whitespace-only version becomes null, so callers see a single form for
            // "no version".
            return urunler.Count == 0
                ? null
                : new UrunKatalogu(string.IsNullOrWhiteSpace(kayit.Surum) ? null : kayit.Surum, urunler);
        }
        catch
        {
            // Okunamayan depoyu sessizce boş say (ilk kurulum davranışı).
            return null;
        }
    }

    public void Yaz(UrunKatalogu katalog)
    {
        var urunler = katalog.Urunler;
        if (urunler.Count == 0) return; // kaydedilecek ürün yoksa hiç dokunma

        lock (_yazmaKilidi)
        {
            try
            {
                var kayit = new KatalogKaydi(Sema, katalog.Surum,
                    urunler.Select(u => new UrunKaydi(u.Kod, u.Isim, u.Birim,
                        u.Birim2Ad, u.Birim2Carpan, u.Birim3Ad, u.Birim3Carpan)).ToList());
                using (var akis = File.Create(_gecici))
                    JsonSerializer.Serialize(akis, kayit);

                // Serialization finishes before the target is replaced, so a failure while writing
                // leaves the previous catalog file as it was.
                File.Move(_gecici, _dosya, overwrite: true);
            }
            catch
            {
                // Sessizce yut, geçici dosyayı da dene sil.
                try { if (File.Exists(_gecici)) File.Delete(_gecici); } catch { }
            }
        }
    }

    public void Sil()
    {
        lock (_yazmaKilidi)
        {
            try { if (File.Exists(_dosya)) File.Delete(_dosya); } catch { }
            try { if (File.Exists(_gecici)) File.Delete(_gecici); } catch { }
        }
    }
}
