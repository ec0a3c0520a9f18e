/*
 * A VAT summary row pairing a rate label with its amount.
 */
namespace ValbeLia.Core.Models;

public sealed record KdvOzetSatiri(string Etiket, decimal Tutar);
