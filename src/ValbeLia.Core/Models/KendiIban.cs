namespace ValbeLia.Core.Models;

/// <summary>Kullanıcının kendi kaydettiği banka hesabı; IBAN gösterim biçiminde (4'erli gruplu) saklanır.</summary>
public sealed record KendiIban(string Banka, string Iban);
