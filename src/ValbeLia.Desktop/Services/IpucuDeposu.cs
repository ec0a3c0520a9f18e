/*
 * Records seen hints as "1" under a caller-given key in the settings store. Any other stored
 * value, or none, counts as unseen.
 */
using ValbeLia.Core.Abstractions;

namespace ValbeLia.Desktop.Services
{
	public sealed class IpucuDeposu
	{
		private const string Goruldu = "1";

		private readonly ISettingsStore _ayarlar;

		public IpucuDeposu(ISettingsStore ayarlar)
		{
			_ayarlar = ayarlar;
		}

		public bool GorulduMu(string anahtar)
		{
			return string.Equals(_ayarlar.Get(anahtar), Goruldu, StringComparison.Ordinal);
		}

		public void GorulduIsaretle(string anahtar)
		{
			_ayarlar.Set(anahtar, Goruldu);
		}
	}
}
