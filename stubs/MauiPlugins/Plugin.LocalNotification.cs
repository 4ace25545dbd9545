// Stand-in for the Plugin.LocalNotification package (not served by NuGet here): the phone's notification
// centre. With no screen, a tap on or a dismissal of a notification is raised through OnNotificationActionTapped.
using Plugin.LocalNotification.EventArgs;

namespace Plugin.LocalNotification
{
    public static class LocalNotificationExtensions
    {
        public static MauiAppBuilder UseLocalNotification(this MauiAppBuilder builder) => builder;
    }

    public class LocalNotificationCenter
    {
        public static LocalNotificationCenter Current { get; } = new();

        public event NotificationActionTappedEventHandler? NotificationActionTapped;

        public bool CancelAll() => true;

        public bool ClearAll() => true;

        public void OnNotificationActionTapped(NotificationActionEventArgs e) => NotificationActionTapped?.Invoke(e);
    }
}

namespace Plugin.LocalNotification.EventArgs
{
    public delegate void NotificationActionTappedEventHandler(NotificationActionEventArgs e);

    public class NotificationActionEventArgs : System.EventArgs
    {
        public bool IsDismissed { get; init; }

        public bool IsTapped { get; init; }
    }
}
