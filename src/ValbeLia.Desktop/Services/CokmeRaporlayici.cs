/*
 * Sends one crash report for each session trace that OturumIzi returns from SahipsizleriTopla.
 * Each report carries the tail of the local crash log. A trace is closed after a successful send
 * and marked failed otherwise. Every exception, including cancellation, is swallowed, so the
 * caller never sees a failure.
 */
using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;

namespace ValbeLia.Desktop.Services
{
	public sealed class CokmeRaporlayici
	{
		private readonly IPortalApi _api;

		private readonly OturumIzi _izler;

		public CokmeRaporlayici(IPortalApi api, OturumIzi izler)
		{
			_api = api;
			_izler = izler;
		}

		public async Task GonderAsync(CancellationToken ct = default)
		{
			try
			{
				var sahipsizler = _izler.SahipsizleriTopla();
				if (sahipsizler.Count == 0)
				{
					return;
				}

				// The log tail is read once and shared by every report in this run.
				var kuyruk = CokmeGunlugu.SonKayitlar();

				foreach (var iz in sahipsizler)
				{
					// The dirty shutdown is written to the local log only on the first attempt
					// (Deneme 0), so retries add no duplicate line.
					if (iz.Deneme == 0)
					{
						CokmeGunlugu.Bilgi($"ONCEKI OTURUM KIRLI KAPANDI — pid={iz.Pid} surum={iz.Surum} "
							+ $"kullanici={iz.Kullanici ?? "-"} baslangic={iz.BaslangicUtc:O}");
					}

					try
					{
						await _api.CokmeRaporuGonderAsync(new CokmeRaporuIstek(
							Surum: iz.Surum,
							Kullanici: iz.Kullanici,
							BaslangicUtc: iz.BaslangicUtc.ToString("O"),
							Pid: iz.Pid,
							Makine: MakineAdi(),
							IsletimSistemi: IsletimSistemi(),
							GunlukKuyrugu: kuyruk), ct).ConfigureAwait(false);

						OturumIzi.Kapat(iz);
					}
					catch (Exception)
					{
						OturumIzi.Basarisiz(iz);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private static string MakineAdi()
		{
			try
			{
				return Environment.MachineName;
			}
			catch
			{
				return null;
			}
		}

		private static string IsletimSistemi()
		{
			try
			{
				return Environment.OSVersion.VersionString;
			}
			catch
			{
				return null;
			}
		}
	}
}
