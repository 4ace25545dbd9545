namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Add a notification; the same fields as an update.
    /// </summary>
    public class AddNotificationDto : UpdateNotificationDto
    {
    }

    /// <summary>
    /// Add a system notification; the same fields as an update.
    /// </summary>
    public class AddSystemNotificationDto : UpdateSystemNotificationDto
    {
    }
}
