// Stand-in for the ZXing.Net.Maui.Controls package (not served by NuGet here): the camera's barcode reader.
namespace ZXing.Net.Maui.Controls
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }
}
