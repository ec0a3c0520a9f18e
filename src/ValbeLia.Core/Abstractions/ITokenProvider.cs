namespace ValbeLia.Core.Abstractions;

/// <summary>
/// Her isteğin Authorization Bearer'ına basılan canlı token kaynağı.
/// </summary>
public interface ITokenProvider
{
    string? Token { get; }
    /// <summary>
    /// Set accepts null, so Token must be treated as possibly absent.
    /// </summary>
    void Set(string? token);
}
