/*
 * Code-behind for the account movements page: it resolves its view model from App.Services,
 * prepares and loads it on a fresh forward navigation, and sends row and button clicks to
 * view-model calls for receipt, draft and statement PDFs and an Excel export. Each download
 * handler has a busy flag that drops repeat clicks while work runs and resets it in finally. Two
 * cancellation sources tie async work to the page's lifetime: _akordeonCts feeds group expansion,
 * and _makbuzCts is set only while a receipt or draft PDF download runs. Leaving the page cancels
 * both, along with the view model's load command.
 */
using System;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views
{
    /// <summary>
    /// CariHareketlerPage.
    /// </summary>
    public sealed partial class CariHareketlerPage : Page
    {
        /// <summary>
        /// Shared by Makbuz_Click and TaslakPdf_Click, so a running receipt download also blocks a
        /// draft download, and the reverse.
        /// </summary>
        private bool _makbuzYukleniyor;
        /// <summary>
        /// Guards only the statement PDF in Pdf_Click.
        /// </summary>
        private bool _pdfYukleniyor;
        /// <summary>
        /// Guards only the Excel export in Excel_Click.
        /// </summary>
        private bool _excelYukleniyor;

        /// <summary>
        /// ViewModel
        /// </summary>
        public global::ValbeLia.Desktop.ViewModels.CariHareketlerViewModel ViewModel { get; }
        /// <summary>
        /// Akordeonda alt satırların yüklenmesi için belirteç: sayfadan ayrılınca iptal edilir.
        /// </summary>
        private global::System.Threading.CancellationTokenSource _akordeonCts = new();

        /// <summary>
        /// Makbuz veya taslak PDF indirmesi için belirteç: sayfadan ayrılınca iptal edilir.
        /// </summary>
        private global::System.Threading.CancellationTokenSource? _makbuzCts;

        public CariHareketlerPage()
        {
            // Resolved before InitializeComponent, so ViewModel is already set when the XAML
            // markup is loaded.
            ViewModel = App.Services.GetRequiredService<ValbeLia.Desktop.ViewModels.CariHareketlerViewModel>();
            this.InitializeComponent();
        }
        /// <summary>
        /// Sayfa olusurken 
        /// 1-Yetki kontrolu
        /// 2-Veri hazirlama
        /// </summary>
        /// <param name="e"></param>
        protected override async void OnNavigatedTo(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // When the permission gate is closed, nothing below runs, not even the renewal of
            // _akordeonCts.
            if (YetkiKapisi.Kapali(ValbeLia.Core.Auth.IslemId.Cari, "Cari Hesaplarım"))
            {
                return;
            }
            _akordeonCts = new global::System.Threading.CancellationTokenSource();
            // Back, Forward and Refresh navigations stop here, so Hazirla and the load commands
            // run only for a New navigation.
            if (e.NavigationMode != global::Microsoft.UI.Xaml.Navigation.NavigationMode.New)
            {
                 return;
            }
            // Without a CariHareketlerArg parameter, the view model is neither prepared nor
            // loaded.
            if (e.Parameter is not CariHareketlerArg arg )
            {
                return;
            }
            ViewModel.Hazirla(arg.CariKod, arg.Unvan, arg.SrmrkKodu);
            // The account list's load is started but not awaited, so it runs alongside this page's
            // load instead of delaying it.
            _ = App.Services.GetRequiredService<ValbeLia.Desktop.ViewModels.CariHesaplarViewModel>().LoadCommand.ExecuteAsync(null);
            await ViewModel.LoadCommand.ExecuteAsync(null);
            // Runs after the awaited load, so the ViewModel.ExcelVar it receives reflects the
            // loaded data.
            await Controls.IlkKullanimIpucu.GosterAsync(ExcelIpucu, "hint_ekstre_indir", ViewModel.ExcelVar);
        }
        /// <summary>
        /// Gidilen sayfadan ayrılırken Yapılan işlemi iptal edip oluşan bellek sızıntılarının önüne geçiyor Varsa devam eden çalışmallar da iptal ediliyor
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedFrom(global::Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Stops the running load, any pending receipt or draft download, and any group
            // expansion.
            ViewModel.LoadCommand.Cancel();
            _makbuzCts?.Cancel();
            _akordeonCts.Cancel();
        }
        /// <summary>
        /// Yükleme sürerken yeni bir indirmeyi engelliyor; basılan satırın makbuz PDF'i indiriliyor ve ekranda gösteriliyor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Makbuz_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // The row comes from the clicked element's DataContext. Any other sender, or a
            // download already running, makes the click a no-op.
            if (sender is not global::Microsoft.UI.Xaml.FrameworkElement { DataContext: CariHareketGrupSatir satir }
                || _makbuzYukleniyor)
            {
                return;
            }
            _makbuzYukleniyor = true;
            // Each download gets its own source, published in _makbuzCts so that leaving the page
            // cancels this download.
            var belirtec = new CancellationTokenSource();
            _makbuzCts = belirtec;
            try
            {
                var pdf = await ViewModel.MakbuzPdfIndirAsync(satir, belirtec.Token);
                // Checked after the await, so a download that finishes after the page was left
                // does not open the viewer.
                if (pdf is null || belirtec.IsCancellationRequested)
                {
                    return;
                }
                App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>()
                    .Navigate<PdfGoruntulePage>(new PdfGoruntuleArg(pdf.Baslik, null, pdf.Bytes, pdf.DosyaAdi));
            }
            finally
            {
                // Runs on success, early return or exception, so the shared field and busy flag
                // are always reset and the source is disposed.
                _makbuzCts = null;
                belirtec.Dispose();
                _makbuzYukleniyor = false;
            }
        }
        /// <summary>
        /// Teklif veya siparis olduklarından onaylanmayan faturaların  PDf cıktılarını alıyoruz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TaslakPdf_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // Same flow as Makbuz_Click, but for draft rows and TaslakPdfIndirAsync. Because both
            // share the flag and _makbuzCts, only one of the two downloads runs at a time.
            if (sender is not global::Microsoft.UI.Xaml.FrameworkElement { DataContext: TaslakFaturaSatir satir }
                || _makbuzYukleniyor)
            {
                return;
            }
            _makbuzYukleniyor = true;
            var belirtec = new CancellationTokenSource();
            _makbuzCts = belirtec;
            try
            {
                var pdf = await ViewModel.TaslakPdfIndirAsync(satir, belirtec.Token);
                if (pdf is null || belirtec.IsCancellationRequested)
                {
                    return;
                }
                App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>()
                    .Navigate<PdfGoruntulePage>(new PdfGoruntuleArg(pdf.Baslik, null, pdf.Bytes, pdf.DosyaAdi));
            }
            finally
            {
                _makbuzCts = null;
                belirtec.Dispose();
                _makbuzYukleniyor = false;
            }
        }
        /// <summary>
        /// Faturaların Ustune Tıklandıgında alt Detaylarının gonderilidiği tarafıdır
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Hareket_Click(object sender, global::Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            // Draft rows and any other item type are ignored here.
            if (e.ClickedItem is not CariHareketGrupSatir satir)
            {
                //null doğrulaması
                return;
            }
            // Tiklanabilirlik: kimligi olan her belge kalemleriyle acilir
            if (satir.Tiklanabilir && satir.Kaynak.Referans.FaturaGuid is { } referans)
            {
                App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>()
                    .Navigate<FaturaKalemleriPage>(new FaturaKalemleriArg(referans, satir.Tarih, satir.BelgeNo));
                return;
            }
            // The accordion token is passed, so leaving the page cancels loading of the child
            // rows.
            await ViewModel.GrupGenisletAsync(satir, _akordeonCts.Token);
        }
        /// <summary>
        /// Cari ekstre PDF'ini müşteri logosuyla hazırlayıp PDF görüntüleyicide açıyor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Pdf_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (_pdfYukleniyor)
            {
                return;
            }
            // Title and file name are captured at click time, before the awaits, and are passed to
            // the viewer later.
            var pdfDosyaAdi = ViewModel.PdfDosyaAdi;
            var pdfBasligi = ViewModel.PdfBasligi;
            _pdfYukleniyor = true;
            // The button stays disabled and shows the spinner until finally restores both.
            PdfDugmesi.IsEnabled = false;
            PdfIkonuDegistir(true);
            try
            {
                var musteriLogo = await App.Services.GetRequiredService<ValbeLia.Desktop.Services.MusteriLogoDeposu>()
                    .BelgeLogosuAsync(MusteriLogoDeposu.BelgeHedefAlan, MusteriLogoDeposu.BelgeMaxGenislik, MusteriLogoDeposu.BelgeMaxYukseklik);
                // PDF generation runs on the thread pool so the UI thread stays responsive. A null
                // result shows nothing, and finally still restores the button.
                var pdf = await global::System.Threading.Tasks.Task.Run(() => ViewModel.EkstrePdfUret(musteriLogo));
                if (pdf is null)
                {
                    return;
                }
                App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>()
                    .Navigate<PdfGoruntulePage>(new PdfGoruntuleArg(pdfBasligi, null, pdf, pdfDosyaAdi, true));
            }
            catch (Exception hata)
            {
                // Any failure while fetching the logo, generating or navigating is shown as its
                // message in a dialog attached to this page's XamlRoot.
                var iletisim = new ContentDialog
                {
                    Title = "PDF oluşturulamadı",
                    Content = new TextBlock { Text = hata.Message, TextWrapping = TextWrapping.Wrap },
                    CloseButtonText = "Kapat"
                };
                await ValbeLia.Desktop.Controls.DiyalogStili.Hazirla(iletisim,XamlRoot).ShowAsync();
            }
            finally
            {
                _pdfYukleniyor = false;
                // Re-enabled only when ViewModel.PdfVar is true, not unconditionally.
                PdfDugmesi.IsEnabled = ViewModel.PdfVar;
                PdfIkonuDegistir(false);
            }
        }
        /// <summary>
        /// Pdf düğmesinde indirme sürerken ikon yerine dönen halkayı gösteriyor
        /// </summary>
        /// <param name="iniyor"></param>
        private void PdfIkonuDegistir(bool iniyor)
        {
            // Exactly one of spinner and icon is visible: true shows the active spinner, false
            // shows the icon.
            PdfSpinner.IsActive = iniyor;
            PdfSpinner.Visibility = iniyor ? Visibility.Visible : Visibility.Collapsed;
            PdfIkon.Visibility = iniyor ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Muşteri için Cari Hesap Excel Tablosunu Olustururup Musteriye İndirmeye Ageyen Dugme
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Excel_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // Read before the busy check, for use as the suggested save name.
            var dosyaAdi = ViewModel.ExcelDosyaAdi;
            if (_excelYukleniyor)
            {
                return;
            }
            _excelYukleniyor = true;
            ExcelDugmesi.IsEnabled = false;
            try
            {
                // The workbook is built on the thread pool. A null result ends the click with
                // nothing saved.
                var excel = await global::System.Threading.Tasks.Task.Run(ViewModel.EkstreExcelUret);
                if (excel is null)
                {
                    return;
                }
                var kaydet = new global::Windows.Storage.Pickers.FileSavePicker();
                // In a desktop WinUI app, the picker must be tied to the window handle before it
                // is shown.
                global::WinRT.Interop.InitializeWithWindow.Initialize(kaydet, App.WindowHandle);
                kaydet.FileTypeChoices.Add("Excel çalışma kitabı", [".xlsx"]);
                // The extension is stripped because the picker appends .xlsx from FileTypeChoices.
                // For example, a.xlsx is suggested as a.
                kaydet.SuggestedFileName = global::System.IO.Path.GetFileNameWithoutExtension(dosyaAdi);
                var secilen = await kaydet.PickSaveFileAsync();
                // Null means the user closed the picker without choosing, so nothing is written.
                if (secilen is null)
                {
                    return;
                }
                // Writes the whole workbook to the chosen path and replaces any existing file
                // there.
                await global::System.IO.File.WriteAllBytesAsync(secilen.Path, excel);
            }
            catch (Exception hata)
            {
                var iletisim = new ContentDialog
                {
                    Title = "Excel oluşturulamadı",
                    Content = new TextBlock { Text = hata.Message, TextWrapping = TextWrapping.Wrap },
                    CloseButtonText = "Kapat"
                };
                await ValbeLia.Desktop.Controls.DiyalogStili.Hazirla(iletisim,XamlRoot).ShowAsync();
            }
            finally
            {
                _excelYukleniyor = false;
                // Re-enabled only when ViewModel.ExcelVar is true.
                ExcelDugmesi.IsEnabled = ViewModel.ExcelVar;
            }
        }
        private void AramayiTemizle_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e) => ViewModel.AramayiTemizle();
        private void Geri_Click(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            var gezinme = App.Services.GetRequiredService<ValbeLia.Desktop.Services.INavigationService>();
            // When there is no page to go back to, it opens HomePage and clears the navigation
            // stack.
            if (!gezinme.GoBack())
            {
                gezinme.NavigateAndClearStack<HomePage>();
            }
        }
    }
}
