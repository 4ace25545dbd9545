using System.Globalization;
using System.Resources;

namespace bLockShared.Localization
{
    /// <summary>
    /// The app's texts (AppResources.resx), in the current UI culture.
    /// </summary>
    public static class AppResources
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("bLockShared.Localization.AppResources", typeof(AppResources).Assembly);

        public static string Get(string key) => ResourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
    }
}
