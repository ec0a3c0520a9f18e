/*
 * Stores the session record for the current Windows user as DPAPI-encrypted JSON in oturum.dat,
 * serialized with options that turn IReadOnlySet<string> into a JSON array and back. Load, save
 * and clear share one semaphore, so file access on this instance is one at a time. Load deletes
 * files it cannot decrypt or parse, while save lets its exceptions reach the caller after
 * releasing the semaphore.
 */
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;

namespace ValbeLia.Data;

/// <summary>
/// OturumStore — Windows DPAPI ile şifreli dosya depolama.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class DpapiOturumStore : IOturumStore
{
    // Uygulama-özel entropi (DPAPI için)
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("ValbeLia-Windows-OturumStore-v1");

    private readonly string _filePath;
    private readonly SemaphoreSlim _gate = new(1, 1);

    public DpapiOturumStore()
    {
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValbeLia");
        Directory.CreateDirectory(dir);
        _filePath = Path.Combine(dir, "oturum.dat");
    }

    public async Task<StoredSession?> LoadAsync(CancellationToken ct = default)
    {
        if (!File.Exists(_filePath)) return null;

        await _gate.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            var encrypted = await File.ReadAllBytesAsync(_filePath, ct).ConfigureAwait(false);
            var decrypted = ProtectedData.Unprotect(encrypted, Entropy, DataProtectionScope.CurrentUser);
            // A file holding the JSON literal null yields a null session without being deleted.
            return JsonSerializer.Deserialize<StoredSession>(decrypted, JsonOpts);
        }
        catch (Exception ex) when (ex is OperationCanceledException or IOException)
        {
            // İptal ya da geçici dosya kilidi: dosya bozuk değildir, silinmez.
            return null;
        }
        catch
        {
            // Şifre çözme ya da ayrıştırma başarısız → oturumu sıfırla
            try { File.Delete(_filePath); } catch { }
            return null;
        }
        finally
        {
            _gate.Release();
        }
    }

    public async Task SaveAsync(StoredSession oturum, CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            var raw = JsonSerializer.SerializeToUtf8Bytes(oturum, JsonOpts);
            var encrypted = ProtectedData.Protect(raw, Entropy, DataProtectionScope.CurrentUser);
            // Unlike the credential store, failures from serialization, encryption or the write
            // propagate to the caller.
            await File.WriteAllBytesAsync(_filePath, encrypted, ct).ConfigureAwait(false);
        }
        finally
        {
            _gate.Release();
        }
    }

    public async Task ClearAsync(CancellationToken ct = default)
    {
        await _gate.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            if (File.Exists(_filePath))
            {
                // Deletion errors are ignored, so the file may survive a clear and be loaded again
                // later.
                try { File.Delete(_filePath); } catch { /* non-critical */ }
            }
        }
        finally
        {
            _gate.Release();
        }
    }

    /// <summary>
    /// The same options are used for saving and loading so the set property round-trips; static
    /// initializers run before any instance is created, so the declaration order after the methods
    /// does not matter.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOpts = new()
    {
        Converters = { new ReadOnlySetStringConverter() },
    };

    /// <summary>
    /// The serializer cannot construct the IReadOnlySet&lt;string&gt; interface, so Read builds a
    /// HashSet&lt;string&gt;; for example ["a","a","b"] becomes a two-element set. Write casts to
    /// IEnumerable&lt;string&gt; so the value is written as a plain array instead of coming back to
    /// this converter.
    /// </summary>
    private sealed class ReadOnlySetStringConverter : JsonConverter<IReadOnlySet<string>>
    {
        public override IReadOnlySet<string> Read(
            ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            => JsonSerializer.Deserialize<HashSet<string>>(ref reader, options)!;

        public override void Write(
            Utf8JsonWriter writer, IReadOnlySet<string> value, JsonSerializerOptions options)
            => JsonSerializer.Serialize(writer, (IEnumerable<string>)value, options);
    }
}
