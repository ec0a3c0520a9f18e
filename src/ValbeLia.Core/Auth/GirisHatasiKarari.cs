/*
 * Three-member enum. default(GirisHatasiKarari) is KimlikGecersiz, its first member with value
 * zero.
 */
using System.Text.Json;
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Core.Auth;

public enum GirisHatasiKarari
{
    KimlikGecersiz,
    TekrarDene,
    ElleTekrarDene,
}
