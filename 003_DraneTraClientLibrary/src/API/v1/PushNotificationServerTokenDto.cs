namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the data transfer object of the servertoken for push notifications.
    /// </summary>
    public class PushNotificationServerTokenDto
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the servertoken for the push notifications.
        /// </summary>
        public string ServerToken { get; set; }

        #endregion
    }
}
