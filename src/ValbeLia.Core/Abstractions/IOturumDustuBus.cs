/*
 * Tetikle accepts a nullable string, but the Dustu event carries a string.
 */
using System;

namespace ValbeLia.Core.Abstractions;

public interface IOturumDustuBus
{
    event EventHandler<string>? Dustu;

    void Tetikle(string? sebep);

    bool Bekliyor { get; }

    string? Tuket();
}
