/*
 * Shows a PDF inside a WebView2 control, taking either a local file path or raw bytes from the
 * navigation argument. Bytes are first written to a uniquely named temporary file, so the viewer
 * and the save command both work from a path on disk. OnNavigatedTo resolves that path, prepares
 * the control through the shared WebView2 environment service, and can jump to the last page by
 * adding a page fragment to the URI. OnNavigatedFrom closes the control and deletes the temporary
 * file. Failures at any step go to the status panel, which also disables print and save.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Web.WebView2.Core;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using Windows.Data.Pdf;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using WinRT.Interop;

namespace ValbeLia.Desktop.Views;

/// <summary>
/// In-app PDF viewer hosted in a WebView2 control.
///
/// Navigation parameter: <see cref="PdfGoruntuleArg"/>. Geri navigates one
/// frame up; if the back stack is unavailable, falls back to Home.
/// </summary>
public sealed partial class PdfGoruntulePage : Page
{
    private WebView2? _web;
    private PdfGoruntuleArg? _arg;
    /// <summary>
    /// Set only when bytes were written to disk; OnNavigatedFrom deletes this file and then clears
    /// the field.
    /// </summary>
    private string? _geciciDosya;

    public PdfGoruntulePage() => InitializeComponent();

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // Without the expected argument there is nothing to show, so the page leaves at once.
        if (e.Parameter is not PdfGoruntuleArg arg)
        {
            Geri();
            return;
        }

        _arg = arg;
        BaslikMetni.Text = arg.Baslik;

        try
        {
            string? yol = arg.YerelDosyaYolu;
            // A local path takes precedence, and bytes are used only when no path is given and the
            // array is non-empty; with neither, the code falls through to the "not found" message.
            if (yol is null && arg.Bytes is { Length: > 0 } baytlar)
            {
                // Baytları geçici dosyaya yaz ve oradan aç.
                string klasor = DiskKullaniciVerileri.BelgelerKlasoru;
                Directory.CreateDirectory(klasor);
                // The "N" Guid format gives 32 hex digits without hyphens, so each copy gets its
                // own file name.
                _geciciDosya = Path.Combine(klasor, $"{Guid.NewGuid():N}.pdf");
                await File.WriteAllBytesAsync(_geciciDosya, baytlar);
                yol = _geciciDosya;
            }

            if (yol is null || !File.Exists(yol))
            {
                HataGoster("PDF dosyası bulunamadı.");
                return;
            }

            _web = new WebView2();
            WebHost.Child = _web;
            // CoreWebView2 is only used after this await, so the event subscription below must
            // come after preparation.
            await App.Services
                     .GetRequiredService<WebView2Ortam>()
                     .KontrolHazirlaAsync(_web);

            // Sayfa yüklenince durum panelini gizle.
            _web.CoreWebView2.NavigationCompleted += (_, a) =>
            {
                if (a.IsSuccess)
                {
                    DurumPaneli.Visibility = Visibility.Collapsed;
                }
                else
                {
                    HataGoster("PDF açılamadı.");
                }
            };

            Uri hedef = new(yol);
            // The fragment is added only for more than one page: a 12-page file yields
            // "...pdf#page=12", while a one-page file or a failed count keeps the plain URI.
            if (arg.SonSayfa && await SonSayfaNoAsync(yol) is { } sayfa && sayfa > 1)
            {
                hedef = new Uri($"{hedef.AbsoluteUri}#page={sayfa}");
            }
            _web.Source = hedef;
        }
        catch (Exception ex)
        {
            HataGoster("PDF açılamadı: " + ApiHata.Mesaj(ex));
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);
        // The control is detached from the host before it is closed.
        WebHost.Child = null;
        _web?.Close();
        _web = null;

        // remove the temporary copy, if any
        if (_geciciDosya is null) return;
        // Deletion errors are ignored, so the temporary file can stay on disk.
        try { if (File.Exists(_geciciDosya)) File.Delete(_geciciDosya); }
        catch (IOException) { } catch (UnauthorizedAccessException) { }
        _geciciDosya = null;
    }

    // Reads the page count via PdfDocument; null on failure.
    private static async Task<int?> SonSayfaNoAsync(string yol)
    {
        try
        {
            // The whole file is copied into an in-memory stream because LoadFromStreamAsync takes
            // a random-access stream, not a path.
            byte[] bytes = await File.ReadAllBytesAsync(yol);
            using InMemoryRandomAccessStream ram = new();
            using DataWriter wr = new(ram);
            wr.WriteBytes(bytes);
            await wr.StoreAsync();
            await wr.FlushAsync();
            // Detaching keeps the writer's disposal from closing the stream before the document is
            // loaded.
            wr.DetachStream();
            // The writes leave the position at the end, so it is rewound before loading.
            ram.Seek(0);
            PdfDocument belge = await PdfDocument.LoadFromStreamAsync(ram);
            return (int)belge.PageCount;
        }
        catch
        {
            // Any failure means no page jump rather than an error.
            return null;
        }
    }

    private void HataGoster(string mesaj)
    {
        Spinner.IsActive = false;
        DurumMetni.Text = mesaj;
        DurumPaneli.Visibility = Visibility.Visible;
        YazdirDugmesi.IsEnabled = false;
        KaydetDugmesi.IsEnabled = false;
    }

    private void Yazdir_Click(object sender, RoutedEventArgs e)
    {
        // Does nothing while the control or its core is not ready.
        _web?.CoreWebView2?.ShowPrintUI(CoreWebView2PrintDialogKind.Browser);
    }

    private async void Kaydet_Click(object sender, RoutedEventArgs e)
    {
        // Copy the displayed file to a user-chosen location. The source
        // file remains untouched for the WebView2 instance.
        string? kaynak = _arg?.YerelDosyaYolu ?? _geciciDosya;
        // Returns silently if there is no file to copy.
        if (kaynak is null || !File.Exists(kaynak)) return;

        FileSavePicker kayit = new();
        InitializeWithWindow.Initialize(kayit, App.WindowHandle);
        kayit.FileTypeChoices.Add("PDF", new[] { ".pdf" });
        // The suggested name falls back from the file name to the title, then to "belge".
        kayit.SuggestedFileName = _arg?.DosyaAdi ?? _arg?.Baslik ?? "belge";
        StorageFile? hedef = await kayit.PickSaveFileAsync();
        if (hedef is not null)
        {
            try
            {
                // An existing target is overwritten, and any failure's message is shown in a
                // dialog.
                File.Copy(kaynak, hedef.Path, overwrite: true);
            }
            catch (Exception x)
            {
                await new ContentDialog
                {
                    Title = "Kaydedilemedi",
                    Content = new TextBlock { Text = x.Message, TextWrapping = TextWrapping.Wrap },
                    CloseButtonText = "Kapat",
                }.Hazirla(XamlRoot).ShowAsync();
            }
        }
    }

    private void Geri_Click(object sender, RoutedEventArgs e) => Geri();

    private void Geri()
    {
        INavigationService nav = App.Services.GetRequiredService<INavigationService>();
        // When going back is not possible, the page goes to Home and clears the stack.
        if (!nav.GoBack())
            nav.NavigateAndClearStack<HomePage>();
    }
}
