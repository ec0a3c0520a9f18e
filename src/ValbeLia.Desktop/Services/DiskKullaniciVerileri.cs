/*
 * Clears locally kept user data. It empties the own-info store, runs the Valormatik clear command,
 * deletes the documents folder under temp, and clears the product catalog and customer logos, then
 * resets HomePage's logo flag. Each step runs inside Yut, so one failing step does not stop the
 * later ones.
 */
using System.IO;
using Microsoft.Extensions.DependencyInjection;

namespace ValbeLia.Desktop.Services
{
	public static class DiskKullaniciVerileri
	{
		public static string BelgelerKlasoru { get; } = Path.Combine(Path.GetTempPath(), "ValbeLia", "belgeler");

		public static void Temizle()
		{
			Yut(() => App.Services.GetRequiredService<ValbeLia.Core.Abstractions.IKendiBilgilerimStore>().Temizle());
			Yut(() => App.Services.GetRequiredService<ViewModels.ValormatikViewModel>().TemizleCommand.Execute(null));
			Yut(() =>
			{
				if (Directory.Exists(BelgelerKlasoru))
				{
					Directory.Delete(BelgelerKlasoru, recursive: true);
				}
			});
			Yut(() => App.Services.GetRequiredService<ValbeLia.Core.Abstractions.IUrunKatalogDeposu>().Sil());
			Yut(() => App.Services.GetRequiredService<MusteriLogoDeposu>().Temizle());
			// This reset runs outside Yut, after all the clean-up steps.
			Views.HomePage._logoBuOturumdaYoklandi = false;
		}

		private static void Yut(Action islem)
		{
			try
			{
				islem();
			}
			catch
			{
			}
		}
	}
}
