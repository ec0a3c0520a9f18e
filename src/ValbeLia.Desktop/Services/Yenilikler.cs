/*
 * Holds the release notes as a fixed, in-code list of version groups, each with items that carry a
 * glyph code, title and description. Seri reduces a version label to its MAJOR.MINOR series.
 * GuncelSeri checks that the running app's series has a non-empty group in the list, and EskiMi
 * uses that to mark every group of another series as old. Nothing is read from disk or network;
 * changing the notes means editing Surumler.
 */
namespace ValbeLia.Desktop.Services;

/// <summary>
/// One release-note entry. Records give value equality, so two entries with the same code, title
/// and description compare equal.
/// </summary>
public sealed record YenilikMaddesi(int GlyphKodu, string Baslik, string Aciklama)
{
    /// <summary>
    /// Converted on each read rather than stored. ConvertFromUtf32 returns a two-char surrogate
    /// pair for code points above 0xFFFF and throws ArgumentOutOfRangeException for surrogate-range
    /// or out-of-range values, so a bad GlyphKodu surfaces only when Glyph is read, not when the
    /// list is built.
    /// </summary>
    public string Glyph => char.ConvertFromUtf32(GlyphKodu);
}

/// <summary>
/// Etiketler çıkan uygulama sürümleriyle aynı (vMAJOR.MINOR.PATCH); liste en yeni
/// sürüm en üstte.
/// </summary>
public sealed record SurumGrubu(string Etiket, IReadOnlyList<YenilikMaddesi> Maddeler);

/// <summary>
/// Static and stateless apart from the read-only list and the compiled regex, so its members can be
/// called from anywhere without setup.
/// </summary>
public static class Yenilikler
{
    /// <summary>
    /// A plain integer, separate from the text labels in Surumler. Nothing in this class reads it,
    /// so it changes only by editing this constant.
    /// </summary>
    public const int SurumKodu = 8;

    /// <summary>
    /// Built once when the class is first used. Groups are listed newest first, and items within a
    /// group keep their written order. Several groups share a series: v0.9.3, v0.9.2 and v0.9.1 all
    /// reduce to 0.9, which matters for EskiMi. Glyph codes may repeat across items.
    /// </summary>
    public static readonly IReadOnlyList<SurumGrubu> Surumler =
    [
        new("v0.9.3",
        [
            new(60319, "Fatura kalemlerinde ürün fotoğrafı",
                "Faturanızın kalemlerini açtığınızda her ürünün fotoğrafı satırın solunda görünüyor; aldığınız ürünü kodundan değil resminden tanıyorsunuz. Fotoğrafı olmayan ürünlerde boş bir çerçeve kutusu kalıyor."),
            new(59557, "Faturanın hangi hesabınıza ait olduğu başlıkta",
                "Bir kullanıcıya birden fazla cari hesap bağlı olabiliyor. Fatura kalemleri ekranının başlığında artık belgenin ait olduğu hesabın adı yazıyor, belge numarası ve tarihiyle birlikte."),
            new(59331, "KDV oranı kalem satırından özet kartına taşındı",
                "Kalem tablosundaki \"KDV\" sütunu kaldırıldı; aynı bilgi ekranın altındaki özet kartında oran oran duruyor (Ara Toplam → İskonto → KDV → Genel Toplam). Boşalan yer ürün fotoğrafına gitti."),
            new(59320, "İade irsaliyeleriniz ekstrede görünüyor",
                "Geri gönderdiğiniz ama henüz iade faturasına bağlanmamış mal, ekstrenizde yeşil \"İADE\" rozetiyle listeleniyor ve bakiyenizden düşülmüş durumda. Aynı rozet ve açıklaması ekstre PDF'inde de var."),
            new(59429, "İade faturanızı kesince KDV'si de düşülüyor",
                "İade irsaliyesinin bakiyenizden düşülen tutarı KDV hariçtir. İade faturanızı kestiğinizde belgenin KDV'si de bakiyenizden düşülür; bakiye kartında ve ekstre PDF'inde bu ayrıca yazıyor ki rakamın sonradan azalması sizi şaşırtmasın."),
        ]),
        new("v0.9.2",
        [
            new(59861, "Excel ekstresi ekranla aynı bakiyeyi veriyor",
                "Muhasebecinize gönderdiğiniz Excel dosyasına, bekleyen (İŞLENMEDİ) faturalarınız da satır olarak giriyor. Dosyanın son bakiyesi artık ekranda ve PDF'te gördüğünüz rakamla birebir aynı; önceden bekleyen faturalarınızın toplamı kadar farklı çıkıyordu."),
            new(59429, "Ana sayfa toplamına GR hesapları dahil",
                "Ana sayfadaki tek bakiye rakamı artık GR hesaplarınızı da sayıyor; \"Cari Hesaplarım\" listesindeki satırların toplamıyla birebir tutuyor."),
            new(59420, "Yalnız bekleyen faturası olan hesabın ekstresi",
                "Muhasebeye işlenmiş hareketi olmayan ama bekleyen faturası bulunan bir hesapta ekstre \"hareket bulunmuyor\" diyordu. Artık İŞLENMEDİ satırlarınızı olduğu gibi gösteriyor."),
            new(59327, "Sipariş gönderilirken eklenen kalemler korunuyor",
                "Siparişiniz gönderilirken sepete yeni kalem eklerseniz, onay penceresini kapattığınızda o kalemler artık silinmiyor; sepetinizde kalıyor ve ikinci siparişe hazır oluyor."),
            new(59542, "Yarım kalan katalog indirmesinde doğru uyarı",
                "İnternetiniz koparsa artık ne olduğunu doğru okuyorsunuz: elinizdeki katalog olduğu gibi duruyor, çevrimdışıyken de açılmaya devam ediyor ve indirmeyi tekrar deneyebiliyorsunuz."),
        ]),
        new("v0.9.1",
        [
            new(59425, "GR ekstresinde doğru firma",
                "Aynı GR hesabına birden fazla firma bağlıysa ekstre artık hangi firmanınki olduğunu ayırt ediyor; ayırt edilemediğinde de sebebi açıkça yazıyor."),
            new(59327, "Firmanızın logosu uygulamada",
                "Logonuzu bize ilettiyseniz ana sayfada, paylaştığınız künye kartında ve ürettiğiniz PDF belgelerin köşesinde firmanızın logosu görünüyor."),
            new(60319, "Bilgilerinizi görsel olarak kaydedin",
                "Fatura künyenizi tek bir kart görseli hâlinde kaydedip paylaşabiliyorsunuz; logonuz varsa kartın üstünde o da yer alıyor. Düz metin kopyalama da duruyor."),
            new(59429, "IBAN paylaşımında firma adı",
                "Kendi IBAN'larınızı kopyalarken firma adınız da ilk satırda gidiyor — havale ekranında alıcı adı eksik kalmıyor."),
            new(59591, "GR hesapları da kart ödemesinde",
                "Kart ile Ödeme'deki hesap listesinde artık GR hesaplarınız da var; ödemenin hangi hesabınıza yazılacağını siz seçiyorsunuz."),
            new(59153, "Bekleyen kalemi iptal edin",
                "Bekleyen Siparişlerim'de artık istemediğiniz bir kalemi kendiniz iptal edebiliyorsunuz; satış temsilciniz anında haberdar oluyor. Kısmen teslim aldıysanız yalnız kalan miktar iptal edilir."),
            new(59633, "Yeni katalogları kaçırmayın",
                "Ana sayfadaki Katalog kartı bakmadığınız katalogları sayıyor; PDF'i güncellenen kataloglar da \"Güncellendi\" etiketiyle işaretleniyor."),
            new(59427, "Bekleyen faturalar bakiyede",
                "Bize kestiğiniz, muhasebeye henüz işlenmemiş faturalar bakiyenizden düşülüyor; hesap kartında ne kadarının beklediğini ayrı satırda görebilirsiniz."),
            new(59420, "Ekstrede bekleyen satırlar",
                "İşlenmemiş faturalarınız ekstrenizde kendi tarihinde \"İŞLENMEDİ\" etiketiyle görünüyor; ekstre PDF'inde de not olarak yazıyor."),
            new(60048, "Makbuzlarım'da ödeme türleri",
                "Makbuzlarım nakit, kart, çek ve senet sekmelerine ayrıldı; aradığınız makbuzu ödemeyi nasıl yaptığınıza göre bulabilirsiniz."),
            new(59718, "İlk kullanım ipuçları",
                "Bazı düğmeleri ilk kez gördüğünüzde ne işe yaradığını anlatan kısa bir baloncuk çıkıyor; okuduktan sonra bir daha görünmüyor."),
        ]),
        new("v0.8.0",
        [
            new(59259, "Otomatik giriş",
                "Bir kez giriş yaptıktan sonra uygulama sizi hatırlıyor; her açılışta şifrenizi yeniden yazmanız gerekmiyor."),
            new(59327, "Teklifi sepete aktar",
                "Tekliflerim'deki bir teklifin kalemlerini tek tıkla sipariş sepetinize aktarabilirsiniz. Teklifiniz olduğu gibi kalır."),
            new(59180, "Tekrar sipariş",
                "Ürün Hareketlerim'de daha önce aldığınız bir ürünü doğrudan sepete ekleyip yeniden sipariş verebilirsiniz."),
            new(59861, "Ekstre Excel olarak",
                "Cari ekstrenizi Excel (.xlsx) dosyası olarak kaydedebilirsiniz; muhasebeniz doğrudan açar."),
            new(59169, "Listelerde arama",
                "Cari ekstre ve fatura kalemlerinde üstteki arama kutusuyla aradığınız satırı bulabilirsiniz."),
            new(59631, "Faturada iskonto kırılımı",
                "Fatura kalemlerinde ara toplam, iskonto, KDV ve genel toplam ayrı satırlar hâlinde gösteriliyor."),
            new(59557, "Ekstre sizin bakışınızdan",
                "Ekstredeki evrak adları firma defterinden değil sizin tarafınızdan yazıyor: bize yaptığınız havale artık \"Gönderdiğiniz Havale\" görünüyor."),
            new(59542, "Daha hızlı açılış",
                "Ürün kataloğu bilgisayarınıza kaydediliyor; Sipariş Ver ekranı sonraki açılışlarda beklemeden geliyor."),
        ]),
        new("v0.7.0",
        [
            new(59591, "\"Makbuzlarım\" sekmesi",
                "Kart ile Ödeme'deki \"Kartlarım\" sekmesi \"Makbuzlarım\" oldu: listedeki her satır bir tahsilat makbuzunuz."),
            new(59331, "Alış faturasının aslı",
                "Tedarikçi faturalarında satıcının kendi e-fatura belgesini indirebilirsiniz."),
            new(59541, "Uygulama içi güncelleme",
                "Yeni sürüm çıktığında güncelleme uygulama içinden yapılabiliyor."),
        ]),
        new("v0.6.0",
        [
            new(59705, "Destek talebi",
                "Profil sekmesinden destek talebi açıp yazışmayı uygulama içinden sürdürebilirsiniz."),
            new(59633, "Katalog önizlemesi",
                "Henüz indirmediğiniz kataloglar kapak görseliyle listeleniyor; önizleme çevrimdışıyken de görünüyor."),
        ]),
        new("v0.5.0",
        [
            new(59327, "Sipariş Ver",
                "Ürünleri arayıp miktar girerek doğrudan sipariş oluşturabilirsiniz. Fiyatlar size özel tanımlı liste fiyatınızdan gelir."),
            new(59645, "Tekliflerim",
                "Sipariş Ver ekranındaki \"Tekliflerim\" düğmesinden adınıza açılmış son 3 ayın teklifleri ve durumları listelenir."),
            new(59320, "Ürün Hareketlerim",
                "Hangi ürünü ne zaman, kaç adet ve hangi fiyata aldığınızı ürün bazında görebilirsiniz."),
            new(60048, "Tahsilat makbuzu PDF'i",
                "Cari hesap ekstrenizdeki tahsilat makbuzlarının PDF çıktısını alıp paylaşabilirsiniz."),
        ]),
    ];

    /// <summary>Listede en az bir madde varsa true.</summary>
    public static bool Mevcut => Surumler.Any(s => s.Maddeler.Count > 0);

    /// <summary>
    /// Sürüm etiketinden MAJOR.MINOR kısmını ayıklar.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex SurumDeseni =
        new(@"(\d+)\.(\d+)", System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>"v0.9.2" → "0.9"; sürüm çözümlenemezse null.</summary>
    public static string? Seri(string? etiket)
    {
        // Null, empty or whitespace-only labels return null before the regex runs, so Match never
        // receives a null input.
        if (string.IsNullOrWhiteSpace(etiket)) return null;

        // The pattern is not anchored, so the first digits.digits pair anywhere wins: "v0.9.2"
        // matches "0.9", "1.2.3-beta" matches "1.2", and the PATCH part is ignored.
        var eslesme = SurumDeseni.Match(etiket);
        // The series is rebuilt from the digit text as written, so "v0.09.1" yields "0.09", which
        // does not equal "0.9" in the string comparisons below. A label with no dot between
        // digits, such as "v10", gives null.
        return eslesme.Success ? $"{eslesme.Groups[1].Value}.{eslesme.Groups[2].Value}" : null;
    }

    /// <summary>
    /// Uygulama sürümünün serisi; listede o seriye ait maddeli grup yoksa null.
    /// </summary>
    private static string? GuncelSeri(string? uygulamaSurumu)
    {
        // An unparsable app version has no series, which makes EskiMi report no group as old.
        var seri = Seri(uygulamaSurumu);
        if (seri is null) return null;

        // Empty groups are skipped, so a series present only as an empty group counts as absent.
        // Example: app "0.9.3" gives "0.9", which is found in v0.9.3, so "0.9" is returned; app
        // "1.0.0" gives "1.0", which has no group, so the result is null.
        return Surumler.Any(g => g.Maddeler.Count > 0 && Seri(g.Etiket) == seri) ? seri : null;
    }

    /// <summary>Grup, çalışan sürümün serisinden değilse true.</summary>
    public static bool EskiMi(string grupEtiketi, string? uygulamaSurumu)
    {
        // A null current series, whether from a missing version or from a series absent from the
        // list, makes every group count as not old.
        var guncel = GuncelSeri(uygulamaSurumu);
        // Example with app version "0.9.3": v0.9.1 reduces to "0.9" and is not old, while v0.8.0
        // reduces to "0.8" and is old. A group label that cannot be parsed gives null, which
        // differs from the series, so it counts as old.
        return guncel is not null && Seri(grupEtiketi) != guncel;
    }
}
