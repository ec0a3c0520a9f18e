/*
 * String key-value settings contract: Set accepts null values, and Get may return null.
 */
namespace ValbeLia.Core.Abstractions;

public interface ISettingsStore
{
    string? Get(string key);
    void Set(string key, string? value);
}
