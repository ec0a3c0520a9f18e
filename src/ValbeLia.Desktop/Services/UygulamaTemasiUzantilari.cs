/*
 * Maps an app theme to its XAML ElementTheme, display name, icon glyph and the next theme in a
 * toggle cycle. Gri renders as Dark, and the system theme uses ElementTheme.Default.
 */
using Microsoft.UI.Xaml;

namespace ValbeLia.Desktop.Services
{
	public static class UygulamaTemasiUzantilari
	{
		public static ElementTheme ElemanTemasi(this UygulamaTemasi tema) => tema switch
		{
			UygulamaTemasi.Acik => ElementTheme.Light,
			UygulamaTemasi.Koyu or UygulamaTemasi.Gri => ElementTheme.Dark,
			_ => ElementTheme.Default
		};

		public static string Ad(this UygulamaTemasi tema) => tema switch
		{
			UygulamaTemasi.Acik => "Açık",
			UygulamaTemasi.Koyu => "Koyu",
			UygulamaTemasi.Gri => "Gri",
			_ => "Sistem"
		};

		public static string Glyph(this UygulamaTemasi tema) => char.ConvertFromUtf32(tema switch
		{
			UygulamaTemasi.Acik => 0xE706,
			UygulamaTemasi.Koyu => 0xE708,
			UygulamaTemasi.Gri => 0xE793,
			_ => 0xE713
		});

		/// <summary>
		/// The cycle runs Acik, Koyu, Gri, then back to Acik. From the system theme it picks the
		/// opposite of what is currently shown, e.g. a Dark appearance moves to Acik.
		/// </summary>
		public static UygulamaTemasi Sonraki(this UygulamaTemasi tema, ElementTheme gorunen) => tema switch
		{
			UygulamaTemasi.Acik => UygulamaTemasi.Koyu,
			UygulamaTemasi.Koyu => UygulamaTemasi.Gri,
			UygulamaTemasi.Gri => UygulamaTemasi.Acik,
			_ => gorunen == ElementTheme.Dark ? UygulamaTemasi.Acik : UygulamaTemasi.Koyu
		};
	}
}
