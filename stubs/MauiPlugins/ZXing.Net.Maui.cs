// Stand-in for the ZXing.Net.Maui.Controls package (not served by NuGet here): the camera's barcode reader. With no
// camera, the reader view is a text field: the code's text typed or pasted there is what the camera reads.
namespace ZXing.Net.Maui
{
    public class BarcodeResult
    {
        public BarcodeResult(string value) => Value = value;

        public string Value { get; }
    }

    public class BarcodeDetectionEventArgs : EventArgs
    {
        public BarcodeDetectionEventArgs(BarcodeResult[] results) => Results = results;

        public BarcodeResult[] Results { get; }
    }
}

namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }

    /// <summary>The camera view: raises BarcodesDetected with the text handed to it (typed or pasted, then completed).</summary>
    public class CameraBarcodeReaderView : ContentView
    {
        public CameraBarcodeReaderView()
        {
            var entry = new Entry();
            entry.Completed += (s, e) =>
            {
                if (!string.IsNullOrEmpty(entry.Text))
                {
                    BarcodesDetected?.Invoke(this, new BarcodeDetectionEventArgs(new[] { new BarcodeResult(entry.Text) }));
                }
            };
            Content = entry;
        }

        public event EventHandler<BarcodeDetectionEventArgs>? BarcodesDetected;
    }
}
