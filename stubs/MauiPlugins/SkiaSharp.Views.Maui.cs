// Stand-in for the SkiaSharp.Views.Maui.Controls package (not served by NuGet here): no view of it is used.
namespace SkiaSharp.Views.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
    }
}
