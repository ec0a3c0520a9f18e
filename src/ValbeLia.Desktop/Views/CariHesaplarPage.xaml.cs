/*
 * Code-behind for a page that lists rows from CariHesaplarViewModel and lets the user resize its
 * columns. The view model is resolved from App.Services, and its LoadCommand runs on Loaded. A
 * clicked row navigates to CariHareketlerPage with three fields taken from its Kaynak. A refresh
 * reloads the data and, if it succeeds, shows GuncellendiRozeti briefly. Column widths live in the
 * shared CariKolonDuzeni.Ortak instance, and every row container's Width is kept equal to its
 * ToplamGenislik.
 */
using System;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Navigation;
using ValbeLia.Core.Auth;
using ValbeLia.Desktop.Models;
using ValbeLia.Desktop.Services;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views
{
    public sealed partial class CariHesaplarPage : Page
    {
        /// <summary>
        /// Holds the current one-shot timer, so a repeated refresh can stop the previous timer
        /// before its tick hides the element too early.
        /// </summary>
        private DispatcherQueueTimer _rozetTimer;

        public CariHesaplarViewModel ViewModel { get; }

        /// <summary>
        /// Every access returns the same shared Ortak instance, so widths set by the drag handlers
        /// are the ones all rows read.
        /// </summary>
        public CariKolonDuzeni Kolonlar => CariKolonDuzeni.Ortak;

        public CariHesaplarPage()
        {
            ViewModel = App.Services.GetRequiredService<CariHesaplarViewModel>();
            InitializeComponent();
            Loaded += async (_, _) =>
            {
                if (ViewModel.LoadCommand.CanExecute(null))
                {
                    await ViewModel.LoadCommand.ExecuteAsync(null);
                }
            };
        }

        private void Cari_Click(object sender, ItemClickEventArgs e)
        {
            if (e.ClickedItem is not CariSatir satir)
            {
                return;
            }
            App.Services.GetRequiredService<INavigationService>().Navigate<CariHareketlerPage>(
                new CariHareketlerArg(satir.Kaynak.OdemeKodu, satir.Kaynak.EkstreBasligi, satir.Kaynak.MerkezKodu),
                false);
        }

        private async void Yenile_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.YenidenYukleAsync(CancellationToken.None);
            // A reload that leaves ErrorMessage set shows nothing; only an error-free reload shows
            // GuncellendiRozeti.
            if (ViewModel.ErrorMessage == null)
            {
                RozetiGoster();
            }
        }

        private void RozetiGoster()
        {
            // For example, with clicks at 0 ms and 1000 ms, the first timer is stopped and the
            // element stays visible until 2600 ms rather than 1600 ms.
            _rozetTimer?.Stop();
            GuncellendiRozeti.Visibility = Visibility.Visible;
            _rozetTimer = DispatcherQueue.CreateTimer();
            _rozetTimer.Interval = TimeSpan.FromMilliseconds(1600);
            _rozetTimer.IsRepeating = false;
            _rozetTimer.Tick += (t, _) =>
            {
                GuncellendiRozeti.Visibility = Visibility.Collapsed;
                t.Stop();
            };
            _rozetTimer.Start();
        }

        private void Geri_Click(object sender, RoutedEventArgs e)
        {
            var navigation = App.Services.GetRequiredService<INavigationService>();
            // If there is no back entry, the page opens HomePage and clears the stack.
            if (!navigation.GoBack())
            {
                navigation.NavigateAndClearStack<HomePage>(null);
            }
        }

        private void KodAyirici_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The new width is the current width plus the drag delta, so 120 plus a 15-pixel drag
            // passes 135 to KodAyarla.
            Kolonlar.KodAyarla(Kolonlar.KodGenislik.Value + e.HorizontalChange);
            // Containers that already exist keep their old Width unless it is set again here.
            SatirlariTabloGenisligineKilitle();
        }

        private void UnvanAyirici_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Kolonlar.UnvanAyarla(Kolonlar.UnvanGenislik.Value + e.HorizontalChange);
            SatirlariTabloGenisligineKilitle();
        }

        private void CariList_ContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs args)
        {
            // Containers created or reused after a resize get the current total width here, which
            // the loop in SatirlariTabloGenisligineKilitle cannot reach.
            args.ItemContainer.Width = Kolonlar.ToplamGenislik;
        }

        private void SatirlariTabloGenisligineKilitle()
        {
            // The panel does not exist until the list has been laid out, and then there are no
            // rows to resize.
            if (CariList.ItemsPanelRoot == null)
            {
                return;
            }
            foreach (UIElement eleman in CariList.ItemsPanelRoot.Children)
            {
                if (eleman is ListViewItem item)
                {
                    item.Width = Kolonlar.ToplamGenislik;
                }
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            YetkiKapisi.Kapali(IslemId.Cari, "Cari Hesaplarım");
        }
    }
}
