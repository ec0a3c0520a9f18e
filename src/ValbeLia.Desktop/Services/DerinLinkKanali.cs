/*
 * Holds at most one pending deep-link target. Tetikle overwrites it, and Tuket returns it and
 * clears it, so each target is taken once.
 */
namespace ValbeLia.Desktop.Services
{
	public static class DerinLinkKanali
	{
		private static DerinLinkHedef? _bekleyen;

		public static void Tetikle(DerinLinkHedef hedef) => _bekleyen = hedef;

		public static DerinLinkHedef? Tuket()
		{
			var h = _bekleyen;
			_bekleyen = null;
			return h;
		}
	}
}
