using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Düzgün kapatılmayan (çöken) oturumların izini tutar; sonraki açılışta bu izler toplanıp
/// oturum iade edilebilir. Dosya per-PID: birden fazla Desktop aynı anda koşabiliyor —
/// canlı süreçlere ait izler toplanmaz. Dosya hataları yutulur, UI'a çıkmaz.
/// </summary>
public sealed class OturumIzi
{
    public const int AzamiDeneme = 3;
    private const string SurecAdi = "ValbeLia.Desktop";
    /// <summary>
    /// Traces older than this are deleted rather than returned, even when their process is gone.
    /// </summary>
    private static readonly TimeSpan AzamiYas = TimeSpan.FromDays(30);

    private readonly IAuthService _auth;
    private readonly string? _klasor;
    private string? _kendiYol;
    private Iz? _kendiIz;

    public OturumIzi(IAuthService auth)
    {
        _auth = auth;
        try
        {
            // With no crash-log folder, _klasor stays null and every instance method does nothing.
            var log = CokmeGunlugu.Klasor;
            if (log is not null)
            {
                _klasor = Path.Combine(log, "oturum");
                Directory.CreateDirectory(_klasor);
            }
        }
        catch { _klasor = null; }
    }

    /// <summary>Kendi iz dosyasını yaz (süreç Logout'suz çökerse sonraki açılış iade eder)
    /// ve kullanıcı değişimini izlemeye başla.</summary>
    public void Baslat()
    {
        if (_klasor is null) return;
        try
        {
            using var p = Process.GetCurrentProcess();
            // Start time is kept in UTC so SurecYasiyor can tell this process from a later one
            // reusing its PID.
            _kendiIz = new Iz(Environment.ProcessId, p.StartTime.ToUniversalTime(),
                              CokmeGunlugu.Surum, CokmeGunlugu.AktifKullanici, 0);
            // One file per PID, so concurrent instances never overwrite each other's trace.
            _kendiYol = Path.Combine(_klasor, $"{Environment.ProcessId}.json");
            Yaz(_kendiYol, _kendiIz);
            // Subscribed only after the file is written; if a step throws, _kendiYol is null and
            // KullaniciDegisti returns early.
            _auth.AuthStateChanged += KullaniciDegisti;
        }
        catch { _kendiYol = null; }
    }

    /// <summary>Düzgün kapanış: kullanıcı değişimini izlemeyi bırak, kendi iz dosyasını sil.</summary>
    public void TemizKapat()
    {
        try
        {
            _auth.AuthStateChanged -= KullaniciDegisti;
            if (_kendiYol is not null && File.Exists(_kendiYol))
                File.Delete(_kendiYol);
            CokmeGunlugu.Bilgi("oturum temiz kapandi");
        }
        catch { }
    }

    /// <summary>Sahipsiz (çökmüş süreçlere ait) oturum izlerini toplar. Okunamayan veya
    /// 30 günden eski izler silinir; yaşayan süreçlere ait izler atlanır.</summary>
    public IReadOnlyList<Iz> SahipsizleriTopla()
    {
        if (_klasor is null) return Array.Empty<Iz>();
        var liste = new List<Iz>();
        try
        {
            foreach (var yol in Directory.EnumerateFiles(_klasor, "*.json"))
            {
                try
                {
                    var iz = Oku(yol);
                    // Oku returns null for unreadable or malformed files, so these are removed
                    // here too.
                    if (iz is null || DateTime.UtcNow - iz.BaslangicUtc > AzamiYas)
                    { File.Delete(yol); continue; }
                    // A live owner's file is left untouched.
                    if (SurecYasiyor(iz)) continue;       // canlı (ikinci) pencere
                    // Yol is not serialized, so it is filled from the enumerated path; Kapat and
                    // Basarisiz need it.
                    liste.Add(iz with { Yol = yol });
                }
                catch { }
            }
        }
        catch { }
        return liste;
    }

    public static void Kapat(Iz iz)
    {
        try { if (iz.Yol is not null) File.Delete(iz.Yol); } catch { }
    }

    public static void Basarisiz(Iz iz)
    {
        try
        {
            if (iz.Yol is null) return;
            // With AzamiDeneme 3, Deneme goes 0 → 1 → 2, and the failure at 2 deletes the file, so
            // a trace is returned at most three times.
            if (iz.Deneme + 1 >= AzamiDeneme) { File.Delete(iz.Yol); return; }
            Yaz(iz.Yol, iz with { Deneme = iz.Deneme + 1 });
        }
        catch { }
    }

    private void KullaniciDegisti(object? gonderen, EventArgs e)
    {
        try
        {
            if (_kendiYol is null || _kendiIz is null) return;
            // Null when no user is logged in.
            _kendiIz = _kendiIz with { Kullanici = _auth.CurrentUser?.KullaniciAdi };
            Yaz(_kendiYol, _kendiIz);
        }
        catch { }
    }

    /// <summary>PID yeniden kullanılmış yabancı süreçler için süreç adı ve BaslangicUtc
    /// karşılaştırılır; erişim engeli → yaşıyor say (güvenli hata yönü: iade kaçırılır
    /// ama başka sürecin oturumu boşaltılmaz).</summary>
    private static bool SurecYasiyor(Iz iz)
    {
        try
        {
            using var p = Process.GetProcessById(iz.Pid);
            // A start time within 2 seconds of the recorded one counts as the same process. A
            // different name or time means the PID now belongs to another program.
            return p.ProcessName.Equals(SurecAdi, StringComparison.OrdinalIgnoreCase)
                   && Math.Abs((p.StartTime.ToUniversalTime() - iz.BaslangicUtc).TotalSeconds) < 2;
        }
        catch (ArgumentException) { return false; }   // süreç yok
        catch { return true; }
    }

    private static Iz? Oku(string yol)
    {
        try
        {
            return JsonSerializer.Deserialize<Iz>(File.ReadAllBytes(yol));
        }
        catch { return null; }
    }

    private static void Yaz(string yol, Iz iz)
    {
        try { File.WriteAllBytes(yol, JsonSerializer.SerializeToUtf8Bytes(iz)); } catch { }
    }

    public sealed record Iz(int Pid, DateTime BaslangicUtc, string? Surum, string? Kullanici, int Deneme)
    {
        /// <summary>
        /// Never persisted; only SahipsizleriTopla sets it.
        /// </summary>
        [JsonIgnore] public string? Yol { get; init; }
    }
}
