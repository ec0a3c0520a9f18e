/*
 * A dialog for submitting new feedback: it takes its view model from the app's service container
 * and sends through it when the primary button is pressed. The dialog closes only after a send
 * that yields a created id.
 */
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml.Controls;
using ValbeLia.Desktop.Controls;
using ValbeLia.Desktop.ViewModels;

namespace ValbeLia.Desktop.Views
{
    public sealed partial class GeriBildirimYeniDialog : ContentDialog
    {
        public GeriBildirimYeniViewModel ViewModel { get; }

        public GeriBildirimYeniDialog()
        {
            ViewModel = App.Services.GetRequiredService<GeriBildirimYeniViewModel>();
            InitializeComponent();
            DiyalogStili.Hazirla(this, null);
            PrimaryButtonClick += Gonder_Click;
        }

        public long? OlusturulanId => ViewModel.OlusturulanId;

        private async void Gonder_Click(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            if (!ViewModel.Gonderilebilir)
            {
                // Cancelling the click keeps the dialog open while the form is not ready to send.
                args.Cancel = true;
                return;
            }

            // The deferral holds the dialog open across the await, so the result can still cancel
            // the close.
            ContentDialogButtonClickDeferral erteleme = args.GetDeferral();
            try
            {
                await ViewModel.GonderAsync(CancellationToken.None);
                if (!ViewModel.OlusturulanId.HasValue)
                {
                    args.Cancel = true;
                }
            }
            finally
            {
                // Completed in finally so that a failing send still releases the dialog.
                erteleme.Complete();
            }
        }
    }
}
