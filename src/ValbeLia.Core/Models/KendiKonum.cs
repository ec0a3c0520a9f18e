namespace ValbeLia.Core.Models;

/// <summary>Kullanıcının kendi kaydettiği konum (mağaza, depo, şantiye).</summary>
public sealed record KendiKonum(string Ad, string Adres)
{
    /// <summary>Çok satırlı adresin satırları ", " ile birleştirilmiş tek satırlık hâli.</summary>
    public string AdresTekSatir => string.Join(", ",
        (Adres ?? string.Empty).Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
}
