/*
 * Adapts the portal API's feedback calls to domain models: listing own requests, the unread count,
 * a request's detail, creating a request and adding a message. The conversions trim titles and
 * previews to non-null strings, turn codes into enums through the KodDan helpers, clamp counts at
 * zero and parse dates with UtcZaman.Coz. New requests carry a device description built by
 * CihazMetaUret.
 */
using ValbeLia.Api.Client;
using ValbeLia.Api.Client.Dtos;
using ValbeLia.Core.Abstractions;
using ValbeLia.Core.Models;
using ValbeLia.Core.Util;

namespace ValbeLia.Desktop.Services
{
	public sealed class GeriBildirimService : IGeriBildirimService
	{
		private readonly IPortalApi _api;
		public GeriBildirimService(IPortalApi api) => _api = api;
		public async Task<IReadOnlyList<GeriBildirimOzet>> GetTaleplerimAsync(CancellationToken ct = default)
		{
			var dtos = await _api.GetGeriBildirimlerimAsync(ct).ConfigureAwait(false);
			return dtos.Select(ToDomain).ToList();
		}
		public async Task<int> GetOkunmamisAsync(CancellationToken ct = default)
		{
			var r = await _api.GetGeriBildirimOkunmamisAsync(ct).ConfigureAwait(false);
			// A negative count from the server becomes 0.
			return Math.Max(r.Sayi, 0);
		}
		public async Task<GeriBildirimDetay?> GetDetayAsync(long id, CancellationToken ct = default)
		{
			var dto = await _api.GetGeriBildirimDetayAsync(id, ct).ConfigureAwait(false);
			// A null detail from the API is passed on as null instead of an empty model.
			if (dto is null)
			{
				return null;
			}
			return new GeriBildirimDetay(
				Id: dto.Id,
				Kategori: GeriBildirimKategoriExtensions.KodDan(dto.Kategori),
				Baslik: dto.Baslik?.Trim() ?? string.Empty,
				Durum: GeriBildirimDurumExtensions.KodDan(dto.Durum),
				Mesajlar: (dto.Mesajlar ?? new List<GeriBildirimMesajDto>()).Select(ToDomain).ToList());
		}
		public async Task<long> OlusturAsync(GeriBildirimKategori kategori, string icerik, CancellationToken ct = default)
		{
			var sonuc = await _api.GeriBildirimOlusturAsync(
				new GeriBildirimOlusturIstekDto(kategori.Kod(), icerik, CihazMetaUret()), ct).ConfigureAwait(false);
			return sonuc.Id;
		}
		public Task MesajEkleAsync(long id, string icerik, CancellationToken ct = default)
		{
			// Returns the API task directly, with no await and no conversion.
			return _api.GeriBildirimMesajEkleAsync(id, new GeriBildirimMesajIstekDto(icerik), ct);
		}
		private static GeriBildirimOzet ToDomain(GeriBildirimOzetDto d) => new(
			Id: d.Id,
			Kategori: GeriBildirimKategoriExtensions.KodDan(d.Kategori),
			Baslik: d.Baslik?.Trim() ?? string.Empty,
			Durum: GeriBildirimDurumExtensions.KodDan(d.Durum),
			SonMesajOnizleme: d.SonMesajOnizleme?.Trim() ?? string.Empty,
			SonMesajTarihi: UtcZaman.Coz(d.SonMesajTarihi),
			OkunmamisSayisi: Math.Max(d.OkunmamisSayisi, 0));
		/// <summary>
		/// DestekMi is filled from the DTO's GelistiriciMi flag.
		/// </summary>
		private static GeriBildirimMesaj ToDomain(GeriBildirimMesajDto d) => new(
			Id: d.Id,
			DestekMi: d.GelistiriciMi,
			Icerik: d.Icerik ?? string.Empty,
			Tarih: UtcZaman.Coz(d.OlusturmaTarihi));
		/// <summary>
		/// The number in parentheses is the process bitness, IntPtr.Size * 8, so 32 or 64. It can
		/// differ from OSArchitecture, e.g. a 32-bit process on an x64 system shows "(32)" and X64.
		/// </summary>
		private static string CihazMetaUret()
		{
			var v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			var surum = v is not null ? $"{v.Major}.{v.Minor}.{v.Build}" : "?";
			var arch = IntPtr.Size * 8;
			return $"💻 v{surum} ({arch}) · Windows {System.Environment.OSVersion.Version} · {System.Runtime.InteropServices.RuntimeInformation.OSArchitecture}";
		}
	}
}
