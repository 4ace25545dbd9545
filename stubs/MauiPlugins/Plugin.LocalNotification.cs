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
        private readonly List<NotificationRequest> pending = new();
        private readonly List<NotificationRequest> delivered = new();

        public static LocalNotificationCenter Current { get; } = new();

        public event NotificationActionTappedEventHandler? NotificationActionTapped;

        /// <summary>Shows the notification now, or keeps it pending until its scheduled time.</summary>
        public Task<bool> Show(NotificationRequest request)
        {
            // Unlike the plugin, which hands requests to the system, this keeps them in two lists.
            // A request with no NotifyTime, or one not later than now, counts as shown at once.
            lock (pending)
            {
                (request.Schedule?.NotifyTime > DateTime.Now ? pending : delivered).Add(request);
            }

            return Task.FromResult(true);
        }

        public Task<IList<NotificationRequest>> GetPendingNotificationList()
        {
            lock (pending)
            {
                return Task.FromResult<IList<NotificationRequest>>(pending.ToList());
            }
        }

        public Task<IList<NotificationRequest>> GetDeliveredNotificationList()
        {
            lock (pending)
            {
                return Task.FromResult<IList<NotificationRequest>>(delivered.ToList());
            }
        }

        /// <summary>Cancels the pending notifications.</summary>
        public bool CancelAll()
        {
            lock (pending)
            {
                pending.Clear();
            }

            return true;
        }

        /// <summary>Clears the shown notifications.</summary>
        public bool ClearAll()
        {
            lock (pending)
            {
                delivered.Clear();
            }

            return true;
        }

        public void OnNotificationActionTapped(NotificationActionEventArgs e) => NotificationActionTapped?.Invoke(e);
    }

    public class NotificationRequest
    {
        public int NotificationId { get; set; }

        public string Title { get; set; } = "";

        public NotificationRequestSchedule? Schedule { get; set; }
    }

    public class NotificationRequestSchedule
    {
        public DateTime? NotifyTime { get; set; }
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
