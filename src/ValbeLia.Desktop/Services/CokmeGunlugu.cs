/*
 * Appends crash and info records to a log file in a per-user folder. The static constructor
 * chooses that folder once, trying candidate roots until one accepts a new directory and an empty
 * write. Yaz writes a block with a header, a context line, an optional message and an optional
 * exception. Bilgi writes a single line. Both go through Ekle, which under one lock rotates an
 * oversized file and then appends. If no root works, the path stays null and Yaz, Bilgi and
 * SonKayitlar return without touching disk.
 */
using System.Reflection;
using System.Text;

namespace ValbeLia.Desktop.Services
{
	public static class CokmeGunlugu
	{
		public static string Klasor { get; }

		public static string Surum { get; }
		public static string AktifSayfa { get; set; }
		public static string AktifKullanici { get; set; }

		private const string DosyaAdi = "cokme.log";

		/// <summary>
		/// This is 1,048,576 bytes. Once the file is at least this size, the next append first
		/// renames it to cokme.log.1, replacing any earlier .1 file.
		/// </summary>
		private const long AzamiBoyut = 1_048_576;

		private static readonly object _kilit = new();

		private static readonly UTF8Encoding BomluUtf8 = new(encoderShouldEmitUTF8Identifier: true);
		private static readonly string _yol;

		static CokmeGunlugu()
		{
			Surum = "?";
			var yol = YoluCoz();
			Klasor = yol.Dizin;
			_yol = yol.Dosya;
			try
			{
				var v = Assembly.GetExecutingAssembly().GetName().Version;
				if (v is not null)
				{
					Surum = $"{v.Major}.{v.Minor}.{v.Build}";
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each root is tried in order. The code creates root/ValbeLia, then appends an empty
		/// string to create cokme.log and prove it is writable. Any exception moves on to the next
		/// root, and (null, null) comes back when none pass.
		/// </summary>
		private static (string Dizin, string Dosya) YoluCoz()
		{
			foreach (var kok in KokAdaylari())
			{
				try
				{
					var dizin = Path.Combine(kok, "ValbeLia");
					Directory.CreateDirectory(dizin);
					var dosya = Path.Combine(dizin, DosyaAdi);
					File.AppendAllText(dosya, string.Empty);
					return (dizin, dosya);
				}
				catch
				{
				}
			}
			return (null, null);
		}

		/// <summary>
		/// Roots are tried in this order: the local application data folder, LOCALAPPDATA,
		/// USERPROFILE\AppData\Local, then the temp path. Blank or relative results and throwing
		/// producers are skipped, so the same folder may appear more than once and be probed again.
		/// </summary>
		private static List<string> KokAdaylari()
		{
			var adaylar = new List<string>();
			Ekle(() => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
			Ekle(() => Environment.GetEnvironmentVariable("LOCALAPPDATA"));
			Ekle(() =>
			{
				var home = Environment.GetEnvironmentVariable("USERPROFILE");
				return string.IsNullOrWhiteSpace(home) ? null : Path.Combine(home, "AppData", "Local");
			});
			Ekle(Path.GetTempPath);
			return adaylar;

			void Ekle(Func<string> uret)
			{
				try
				{
					var y = uret();
					if (!string.IsNullOrWhiteSpace(y) && Path.IsPathRooted(y))
					{
						adaylar.Add(y);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// oldurucu picks the header label, fatal or caught-with-app-alive. mesaj and ex are added
		/// only when present, and a blank line ends each record. Any failure is swallowed, so
		/// callers never get an exception from logging.
		/// </summary>
		public static void Yaz(string kaynak, Exception ex = null, string mesaj = null, bool oldurucu = true)
		{
			if (_yol is null)
			{
				return;
			}

			try
			{
				var sb = new StringBuilder()
					.Append("=== ").Append(DateTimeOffset.Now.ToString("O"))
					.Append(oldurucu ? " | OLUMCUL | " : " | yakalandi (uygulama yasiyor) | ")
					.Append(kaynak).AppendLine(" ===")
					.AppendLine(Baglam());

				if (!string.IsNullOrWhiteSpace(mesaj))
				{
					sb.AppendLine(mesaj);
				}
				if (ex is not null)
				{
					sb.AppendLine(ex.ToString());
				}
				sb.AppendLine();

				Ekle(sb.ToString());
			}
			catch
			{
			}
		}

		public static void Bilgi(string mesaj)
		{
			if (_yol is null)
			{
				return;
			}

			try
			{
				Ekle($"--- {DateTimeOffset.Now:O} | {mesaj} | {Baglam()}{Environment.NewLine}");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Rotation and append share one lock, so another writer in this process cannot append
		/// while the file is being renamed.
		/// </summary>
		private static void Ekle(string metin)
		{
			lock (_kilit)
			{
				Dondur();
				File.AppendAllText(_yol, metin, BomluUtf8);
			}
		}

		/// <summary>
		/// Returns only the last azamiKarakter characters. For example, a 20,000-character file
		/// with the default 8000 yields characters 12,000 to 19,999. A missing file or any error
		/// gives an empty string.
		/// </summary>
		public static string SonKayitlar(int azamiKarakter = 8000)
		{
			if (_yol is null)
			{
				return string.Empty;
			}

			try
			{
				lock (_kilit)
				{
					if (!File.Exists(_yol))
					{
						return string.Empty;
					}
					var icerik = File.ReadAllText(_yol, Encoding.UTF8);
					return icerik.Length > azamiKarakter ? icerik[^azamiKarakter..] : icerik;
				}
			}
			catch
			{
				return string.Empty;
			}
		}

		public static string DosyaYolu => _yol;

		private static string Baglam()
		{
			try
			{
				return $"surum={Surum} kullanici={AktifKullanici ?? "-"} sayfa={AktifSayfa ?? "-"} "
					+ $"pid={Environment.ProcessId} os={Environment.OSVersion.Version}";
			}
			catch
			{
				return "baglam okunamadi";
			}
		}

		/// <summary>
		/// The file is moved only when it exists and has reached AzamiBoyut. If the move fails, the
		/// error is ignored and the append goes into the oversized file.
		/// </summary>
		private static void Dondur()
		{
			try
			{
				var fi = new FileInfo(_yol);
				if (!fi.Exists || fi.Length < AzamiBoyut)
				{
					return;
				}

				File.Move(_yol, _yol + ".1", overwrite: true);
			}
			catch
			{
			}
		}
	}
}
