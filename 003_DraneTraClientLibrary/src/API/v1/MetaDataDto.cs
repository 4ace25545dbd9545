/*
 * Change-tracking record of who created and who last updated an item, and when. Both the user and
 * the timestamp are nullable for each of the two events.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class MetaDataDto
    {
        /// <summary>
        /// Unlike LockStateDto.UserDto, this user shape also carries an OrganisationId.
        /// </summary>
        public class ChangeTrackingUserDto
        {
            public string DisplayName { get; set; }
            public int? UserId { get; set; }
            public int? OrganisationId { get; set; }
            public string ExternalUserId { get; set; }
            public bool IsAdministrator { get; set; }
        }

        public ChangeTrackingUserDto CreatedBy { get; set; }
        public DateTime? CreatedOnUtc { get; set; }

        public ChangeTrackingUserDto UpdatedBy { get; set; }
        public DateTime? UpdatedOnUtc { get; set; }
    }
}
