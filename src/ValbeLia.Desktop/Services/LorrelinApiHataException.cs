using System;
using System.Net;

namespace ValbeLia.Desktop.Services;

/// <summary>
/// Lorrelin API'nin hata cevabı: mesaj ve HTTP durum kodu.
/// </summary>
public sealed class LorrelinApiHataException : InvalidOperationException
{
    /// <summary>
    /// Derives from InvalidOperationException, so existing catches of that type also take this one.
    /// </summary>
    public LorrelinApiHataException(string mesaj, HttpStatusCode kod)
        : base(mesaj)
    {
        StatusCode = kod;
    }

    public HttpStatusCode StatusCode { get; }
}
