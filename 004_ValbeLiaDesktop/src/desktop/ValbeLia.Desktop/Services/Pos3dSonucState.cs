namespace ValbeLia.Desktop.Services
{
    /// <summary>
    /// Singleton — son 3D ödeme turunun sonucunu sayfalar arasında taşır.
    /// </summary>
    public interface IPos3dSonucState
    {
        /// <summary>Son 3D turunda bankadan dönen hata açıklaması; yoksa null.</summary>
        string? BekleyenHata { get; }
        /// <summary>Son 3D turunda başarılı bir ödeme görüldü mü.</summary>
        bool BasariliOdeme { get; }
        /// <summary>Bekleyen hatayı döndürür ve temizler; tek okumalıktır.</summary>
        string? Al();
    }

    public sealed class Pos3dSonucState : IPos3dSonucState
    {
        public string? BekleyenHata { get; set; }
        public bool BasariliOdeme { get; set; }

        public string? Al()
        {
            var m = BekleyenHata;
            BekleyenHata = null;
            return m;
        }
    }
}
