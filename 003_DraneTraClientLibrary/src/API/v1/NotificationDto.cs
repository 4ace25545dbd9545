namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// A single notification, as read, added or updated; the same fields as a notification in a
    /// page.
    /// </summary>
    public class NotificationDto : PagedNotificationDto
    {
    }
}
