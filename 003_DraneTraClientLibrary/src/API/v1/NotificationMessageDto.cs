namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// The text of a notification.
    /// </summary>
    public class NotificationMessageDto
    {
        /// <summary>
        /// The message's title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The message
        /// </summary>
        public string Body { get; set; }
    }
}
