/*
 * Immutable record carrying three strings with value-based equality.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using ValbeLia.Core.Models;

namespace ValbeLia.Core.Abstractions;

public sealed record ForceUpdateInfo(string Mesaj, string GuncellemeUrl, string MinSurum);
