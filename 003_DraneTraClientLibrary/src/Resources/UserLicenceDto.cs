using System;

namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// One user licence slot, with its acquisition, revocation and expiry times in UTC; User is
    /// null while the licence is not assigned.
    /// </summary>
    public class UserLicenceDto
    {
        public int UserLicenceId { get; set; }

        public UserDto User { get; set; }

        public DateTime AcquisitionTimeUtc { get; set; }

        public DateTime EarliestRevokationTimeUtc { get; set; }

        public DateTime ExpirationTimeUtc { get; set; }

        public class UserDto
        {
            public int UserId { get; set; }
            public string Email { get; set; }
            public string UserName { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
        }
    }
}
