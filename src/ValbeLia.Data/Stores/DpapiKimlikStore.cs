/*
 * Persists one credential record for the current Windows user as DPAPI-encrypted JSON under
 * LocalApplicationData. Reads, writes and deletes all wait on one single-slot semaphore, so only
 * one file operation runs at a time on this instance. On read, content that cannot be decrypted or
 * parsed is deleted, while cancellation and I/O errors leave the file in place.
 */
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text.Json;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Auth;

namespace ValbeLia.Data;

/// <summary>
/// KimlikStore — Windows DPAPI ile e-posta + şifre saklar.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class DpapiKimlikStore : IKimlikStore
{
    /// <summary>
    /// Protect and Unprotect must get the same entropy; changing it makes existing files fail to
    /// decrypt, and OkuAsync then deletes them as corrupt.
    /// </summary>
    private static readonly byte[] Entropy = "ValbeLia-Windows-KimlikStore-v1"u8.ToArray();

    private readonly string _dosya;
    private readonly SemaphoreSlim _kapi = new(1, 1);

    public DpapiKimlikStore()
    {
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValbeLia");
        Directory.CreateDirectory(dir);
        _dosya = Path.Combine(dir, "kimlik.dat");
    }

    public async Task<StoredKimlik?> OkuAsync(CancellationToken ct = default)
    {
        // Existence is checked before taking the semaphore, so a file removed in between reaches
        // ReadAllBytesAsync and ends in the IOException branch.
        if (!File.Exists(_dosya)) return null;
        await _kapi.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            var enc = await File.ReadAllBytesAsync(_dosya, ct).ConfigureAwait(false);
            var dec = ProtectedData.Unprotect(enc, Entropy, DataProtectionScope.CurrentUser);
            var k = JsonSerializer.Deserialize<StoredKimlik>(dec);
            // A record that parses but is not Kullanilabilir is reported as null yet stays on
            // disk.
            return k is not null && k.Kullanilabilir ? k : null;
        }
        catch (Exception ex) when (ex is OperationCanceledException or IOException)
        {
            // İptal ya da geçici dosya kilidi: kayıtlı kimlik silinmez.
            return null;
        }
        catch
        {
            try { File.Delete(_dosya); } catch { }
            return null;
        }
        finally
        {
            _kapi.Release();
        }
    }

    public async Task YazAsync(StoredKimlik kimlik, CancellationToken ct = default)
    {
        // Unusable records are ignored without touching the file, so any earlier saved record
        // remains.
        if (!kimlik.Kullanilabilir) return;
        await _kapi.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            var raw = JsonSerializer.SerializeToUtf8Bytes(kimlik);
            var enc = ProtectedData.Protect(raw, Entropy, DataProtectionScope.CurrentUser);
            // Any failure here, cancellation included, is swallowed, so callers cannot tell
            // whether the record was written.
            await File.WriteAllBytesAsync(_dosya, enc, ct).ConfigureAwait(false);
        }
        catch
        {
            // sessiz
        }
        finally
        {
            _kapi.Release();
        }
    }

    public async Task SilAsync(CancellationToken ct = default)
    {
        await _kapi.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            if (File.Exists(_dosya))
            {
                try { File.Delete(_dosya); } catch { /* non-critical */ }
            }
        }
        finally
        {
            _kapi.Release();
        }
    }
}
