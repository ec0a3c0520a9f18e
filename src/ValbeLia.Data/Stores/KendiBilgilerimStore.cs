/*
 * Keeps the user's IBAN and location lists in one record, loaded from kendi-bilgilerim.json at
 * construction and written out in full on each list update. The read methods return the current
 * record's lists without disk access. Loading falls back to empty lists when the file is missing,
 * unreadable or malformed, and write or delete failures are ignored, so memory can then differ
 * from disk.
 */
using System.Text.Json;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;

namespace ValbeLia.Data;

/// <summary>
/// Kullanıcının IBAN ve konum kayıtları bu yerel JSON'da saklanır; böylece
/// yapılan düzenlemeler uygulama yeniden açıldığında da korunur.
/// Kayıt LocalApplicationData altında kullanıcıya özeldir.
/// </summary>
public sealed class KendiBilgilerimStore : IKendiBilgilerimStore
{
    private readonly string _dosyaYolu;
    private Kayit _kayit;
    private readonly object _yazmaKilidi = new();

    public KendiBilgilerimStore()
    {
        var klasor = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ValbeLia");
        Directory.CreateDirectory(klasor);
        _dosyaYolu = Path.Combine(klasor, "kendi-bilgilerim.json");
        _kayit = Oku();
    }

    public IReadOnlyList<KendiIban> IbanlariOku() => _kayit.Ibanlar;

    public void IbanlariYaz(IReadOnlyList<KendiIban> liste)
    {
        // The spread copies the caller's items into a new list, so later changes to the caller's
        // collection do not alter the stored record; the with-expression swaps in a new record
        // rather than mutating the old one.
        _kayit = _kayit with { Ibanlar = [.. liste] };
        Yaz();
    }

    public IReadOnlyList<KendiKonum> KonumlariOku() => _kayit.Konumlar;

    public void KonumlariYaz(IReadOnlyList<KendiKonum> liste)
    {
        _kayit = _kayit with { Konumlar = [.. liste] };
        Yaz();
    }

    public void Temizle()
    {
        // The file is deleted rather than rewritten with empty lists, so the next construction
        // also starts empty through the missing-file path.
        _kayit = new Kayit([], []);
        lock (_yazmaKilidi)
        {
            try { if (File.Exists(_dosyaYolu)) File.Delete(_dosyaYolu); }
            catch { /* ignored */ }
        }
    }

    private Kayit Oku()
    {
        if (!File.Exists(_dosyaYolu)) return new Kayit([], []);
        try
        {
            var raw = File.ReadAllBytes(_dosyaYolu);
            var parsed = JsonSerializer.Deserialize<Kayit>(raw);
            return parsed ?? new Kayit([], []);
        }
        catch
        {
            return new Kayit([], []);
        }
    }

    private void Yaz()
    {
        lock (_yazmaKilidi)
        {
            try
            {
                var raw = JsonSerializer.SerializeToUtf8Bytes(_kayit);
                File.WriteAllBytes(_dosyaYolu, raw);
            }
            catch { /* ignored */ }
        }
    }

    /// <summary>
    /// The property names become the JSON keys, so renaming one means older files no longer supply
    /// that list on load.
    /// </summary>
    private sealed record Kayit(List<KendiIban> Ibanlar, List<KendiKonum> Konumlar);
}
