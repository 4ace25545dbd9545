/*
 * Binds the page to its settings view model and hands the first barcode value its reader reports
 * to the view model's QR import command, run through the page's dispatcher.
 */
using bLockShared.ViewModels;
using ZXing.Net.Maui;

namespace bLockShared.Views;

public partial class SettingsPage : ContentPage
{
    private readonly SettingsPageViewModel viewModel;

    public SettingsPage(SettingsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = this.viewModel = viewModel;
    }

    // The reader reports from the camera's thread.
    private void OnBarcodesDetected(object? sender, BarcodeDetectionEventArgs e)
    {
        var code = e.Results.FirstOrDefault()?.Value;
        // An empty result list, or a first result without a value, imports nothing.
        if (code != null)
        {
            Dispatcher.Dispatch(() => viewModel.ImportQrCodeCommand.Execute(code));
        }
    }
}
