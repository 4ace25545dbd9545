using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Represents the organisation ids data transfer object.
    /// </summary>
    public class OrganisationIdsDto
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the ids of the organisations.
        /// </summary>
        public List<int> OrganisationIds { get; set; } = new List<int>();

        #endregion
    }
}
