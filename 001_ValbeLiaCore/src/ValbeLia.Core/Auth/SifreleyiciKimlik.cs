using System.Text.Json;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Services;

namespace ValbeLia.Core.Auth;

public enum GirisHatasiKarari
{
    KimlikGecersiz,
    TekrarDene,
    ElleTekrarDene,
}
