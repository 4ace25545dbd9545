namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the data transfer object to create a user.
    /// </summary>
    public class CreateServerUserDto
    {
        /// <summary>
        ///     Gets or sets the user's email.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        ///     Gets or sets the user's username.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///     Gets or sets the user's first name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        ///     Gets or sets the user's last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to send the user a email to set their initial password.
        /// </summary>
        public bool SendInvitationEmail { get; set; }

        /// <summary>
        ///     Gets or sets concatinated tags as a string.
        /// </summary>
        public string Tags { get; set; }
    }
}
