namespace ValbeLia.Desktop.Models;

/// <summary>
/// “Yetkiniz Yok” sayfası gezinim argümanı: gidilemeyen sayfanın modül etiketi.
/// </summary>
public sealed record YetkiYokArg(string ModulAdi);
