namespace ValbeLia.Desktop.Services;

/// <summary>
/// DTO metin alanları için: null/whitespace'i null'a indirir, diğerlerini kırpar.
/// </summary>
internal static class DtoMetin
{
    /// <summary>
    /// Example: "  ab " becomes "ab"; null and "   " both become null.
    /// </summary>
    public static string? Kirp(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
}
