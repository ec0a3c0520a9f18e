/*
 * Synchronous store contract: each Oku returns a read-only list, each Yaz takes a full read-only
 * list rather than one item, and Temizle takes no arguments.
 */
using System.Collections.Generic;
using ValbeLia.Core.Auth;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

/// <summary>"Kendi bilgilerim" (IBAN/konum) yerel deposu — anlık, senkron.</summary>
public interface IKendiBilgilerimStore
{
    IReadOnlyList<KendiIban> IbanlariOku();
    void IbanlariYaz(IReadOnlyList<KendiIban> liste);

    IReadOnlyList<KendiKonum> KonumlariOku();
    void KonumlariYaz(IReadOnlyList<KendiKonum> liste);

    void Temizle();
}
