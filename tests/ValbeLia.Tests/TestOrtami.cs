using System.Runtime.CompilerServices;

// Depolar ve ayarlar süreç ortamından (XDG_DATA_HOME) yol alır: testler sırayla koşar.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValbeLia.Tests;

internal static class TestOrtami
{
    /// <summary>Testler gerçek yerel uygulama verisine dokunmasın: her koşu kendi geçici klasöründe.</summary>
    [ModuleInitializer]
    internal static void Kur()
    {
        // Only off Windows. The module initializer runs before any test, so every store already
        // sees the temporary folder.
        if (!OperatingSystem.IsWindows())
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("valbelia-kosu-").FullName);
    }
}
