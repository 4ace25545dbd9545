namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents the type of a notification.
    /// </summary>
    public enum NotificationType: ushort
    {
        /// <summary>
        /// Provides low-priority informational messages.
        /// </summary>
        Information = 1,

        /// <summary>
        /// Prompts the user's attention, but requires no immediate action.
        /// </summary>
        Warning = 2,

        /// <summary>
        /// Strongly emphasizes the attention of the user, also grabbing their attention using visual and sound effects.
        /// </summary>
        Alert = 3,
        
        /// <summary>
        /// Only shows only to the target user regardless of other privileges.
        /// </summary>
        PersonalNotification = 4,
    }
}
