using bLockShared.Localization;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;

namespace bLockShared.Services
{
    /// <summary>
    /// Shows the translated text of a resource key as a toast.
    /// </summary>
    public static class MessageService
    {
        public static void ShortAlertKey(string key) => Toast.Make(AppResources.Get(key), ToastDuration.Short).Show();

        public static void LongAlertKey(string key) => Toast.Make(AppResources.Get(key), ToastDuration.Long).Show();
    }
}
