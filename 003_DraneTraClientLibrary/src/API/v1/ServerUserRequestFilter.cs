using System;
using StringExtensions = DraneTra.ClientLibrary.Extensions.StringExtensions;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the request filter for server users.
    /// </summary>
    public class ServerUserRequestFilter
    {
        /// <summary>
        ///     Gets or sets the free text the entity to search roles by.
        /// </summary>
        public string FreeTextSearch { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the entity must be in a certain disabled state.
        /// </summary>
        public bool? IsDisabled { get; set; }

        /// <summary>
        ///     Gets or sets the username the entity must match.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///     Gets or sets the first the entity must match.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        ///     Gets or sets the last name the entity must match.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        ///     Gets or sets the tags the entity must match.
        /// </summary>
        public string Tags { get; set; }

        /// <summary>
        ///     Gets or sets the email the entity must match.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        ///     Gets or sets the creator the entity must match.
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        ///     Gets or sets the date the entity must be created after.
        /// </summary>
        public DateTime? CreatedAfter { get; set; }

        /// <summary>
        ///     Gets or sets the date the entity must be created before.
        /// </summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>
        ///     Gets or sets who the entity must be updated by.
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        ///     Gets or sets the date the entity must be updated after.
        /// </summary>
        public DateTime? UpdatedAfter { get; set; }

        /// <summary>
        ///     Gets or sets the date the entity must be updated before.
        /// </summary>
        public DateTime? UpdatedBefore { get; set; }
    }
}
