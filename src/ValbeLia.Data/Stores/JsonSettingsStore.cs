/*
 * Keeps string settings in a concurrent in-memory dictionary, loaded once from settings.json at
 * construction, and rewrites the whole file after every Set. Get never touches disk. A missing,
 * unreadable or malformed file starts the store empty, and a failed write leaves the change only
 * in memory.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Data;

/// <summary>
/// Key-value ayar store — JSON dosyasında persist eder.
/// Açılışta değerler dosyadan okunur. Bellek-önce (ConcurrentDictionary) pattern.
/// </summary>
public sealed class JsonSettingsStore : ISettingsStore
{
    private readonly string _filePath;
    private readonly ConcurrentDictionary<string, string?> _cache;
    private readonly object _writeLock = new();

    public JsonSettingsStore()
    {
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValbeLia");
        Directory.CreateDirectory(dir);
        _filePath = Path.Combine(dir, "settings.json");
        _cache = LoadFromDisk();
    }

    public string? Get(string key)
        => _cache.TryGetValue(key, out var v) ? v : null;

    public void Set(string key, string value)
    {
        // A null value removes the key instead of storing null, so Get then returns null exactly
        // as for a key never set.
        if (value is null)
            _cache.TryRemove(key, out _);
        else
            _cache[key] = value;

        // The lock makes file writes one at a time; the snapshot is serialized inside it, so each
        // write includes every change made before it took the lock.
        lock (_writeLock)
        {
            try
            {
                File.WriteAllBytes(_filePath, JsonSerializer.SerializeToUtf8Bytes(_cache));
            }
            catch
            {
                // Persist başarısızsa değer yalnızca bellekte kalır
            }
        }
    }

    private ConcurrentDictionary<string, string?> LoadFromDisk()
    {
        if (!File.Exists(_filePath))
            return new ConcurrentDictionary<string, string?>();

        try
        {
            var raw = File.ReadAllBytes(_filePath);
            var dict = JsonSerializer.Deserialize<Dictionary<string, string?>>(raw);
            // A file containing JSON null deserializes to a null dictionary, which becomes an
            // empty store.
            return new ConcurrentDictionary<string, string?>(dict ?? []);
        }
        catch
        {
            return new ConcurrentDictionary<string, string?>();
        }
    }
}
