namespace ValbeLia.Desktop.Services
{
	public static class DerinLinkler
	{
		public const string Sema = "valbelia";

		public const string Konak = "ekran";

		private const int DebounceAsimiMs = 450;

		public static DerinLinkHedef? Cozumle(Uri? uri)
		{
			if (uri is null)
			{
				return null;
			}

			if (!string.Equals(uri.Scheme, Sema, StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}

			if (!string.Equals(uri.Host, Konak, StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}

			var ekran = uri.AbsolutePath.Trim('/')
				.Split('/', StringSplitOptions.RemoveEmptyEntries)
				.FirstOrDefault()
				?.ToLowerInvariant();

			return ekran switch
			{
				"cari-hesaplar" => DerinLinkHedef.CariHesaplar,
				"siparis-ver" => DerinLinkHedef.SiparisVer,
				"bekleyen-siparisler" => DerinLinkHedef.BekleyenSiparisler,
				"urun-hareketlerim" => DerinLinkHedef.UrunHareketlerim,
				"kart-odeme" => DerinLinkHedef.KartOdeme,
				"kataloglar" => DerinLinkHedef.Kataloglar,
				"valormatik" => DerinLinkHedef.Valormatik,
				"iskonto" => DerinLinkHedef.Iskonto,
				"firma-fatura" => DerinLinkHedef.FirmaFatura,
				"firma-iban" => DerinLinkHedef.FirmaIban,
				"konum" => DerinLinkHedef.Konum,
				"bilgilerim-fatura" => DerinLinkHedef.BilgilerimFatura,
				"bilgilerim-iban" => DerinLinkHedef.BilgilerimIban,
				"bilgilerim-konum" => DerinLinkHedef.BilgilerimKonum,
				"geri-bildirim" => DerinLinkHedef.GeriBildirim,
				_ => null
			};
		}

		/// <summary>
		/// Any value not listed falls back to HomePage.
		/// </summary>
		public static Type Sayfa(DerinLinkHedef hedef) => hedef switch
		{
			DerinLinkHedef.CariHesaplar => typeof(Views.CariHesaplarPage),
			DerinLinkHedef.SiparisVer => typeof(Views.SiparisVerPage),
			DerinLinkHedef.BekleyenSiparisler => typeof(Views.BekleyenSiparislerPage),
			DerinLinkHedef.UrunHareketlerim => typeof(Views.UrunHareketlerimPage),
			DerinLinkHedef.KartOdeme => typeof(Views.KartOdemePage),
			DerinLinkHedef.Kataloglar => typeof(Views.KatalogPage),
			DerinLinkHedef.Valormatik => typeof(Views.ValormatikPage),
			DerinLinkHedef.Iskonto => typeof(Views.IskontoPage),
			DerinLinkHedef.FirmaFatura => typeof(Views.FirmaFaturaBilgileriPage),
			DerinLinkHedef.FirmaIban => typeof(Views.FirmaIbanBilgileriPage),
			DerinLinkHedef.Konum => typeof(Views.KonumlarPage),
			DerinLinkHedef.BilgilerimFatura => typeof(Views.FaturaBilgilerimPage),
			DerinLinkHedef.BilgilerimIban => typeof(Views.KendiIbanlarimPage),
			DerinLinkHedef.BilgilerimKonum => typeof(Views.KendiKonumlarimPage),
			DerinLinkHedef.GeriBildirim => typeof(Views.GeriBildirimPage),
			_ => typeof(Views.HomePage)
		};

		/// <summary>
		/// This is async void, so the try/catch here is the only place its failures are handled.
		/// The page check comes before Tuket, so while Pos3dWebViewPage is current the pending
		/// target is not consumed and stays for a later call.
		/// </summary>
		public static async void BekleyeniAc(INavigationService nav)
		{
			if (nav.MevcutSayfa == typeof(Views.Pos3dWebViewPage))
			{
				return;
			}

			if (DerinLinkKanali.Tuket() is not { } hedef)
			{
				return;
			}

			try
			{
				// Waits DebounceAsimiMs (450 ms) before navigating, and the target was already
				// taken before the wait.
				await Task.Delay(DebounceAsimiMs);
				nav.Navigate(Sayfa(hedef), null, true);
			}
			catch (Exception)
			{
			}
		}
	}
}
