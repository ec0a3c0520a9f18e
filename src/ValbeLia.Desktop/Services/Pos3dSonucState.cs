namespace ValbeLia.Desktop.Services
{
    /// <summary>
    /// Singleton — son 3D ödeme turunun sonucunu sayfalar arasında taşır.
    /// </summary>
    public sealed class Pos3dSonucState : IPos3dSonucState
    {
        public string? BekleyenHata { get; set; }
        public bool BasariliOdeme { get; set; }

        /// <summary>
        /// Hands out the pending error once. A second call returns null until a new error is set.
        /// </summary>
        public string? Al()
        {
            var m = BekleyenHata;
            BekleyenHata = null;
            return m;
        }
    }
}
