namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Access right request options.
    /// </summary>
    public class AccessRightRequestOptions
    {
        /// <summary>Includes information about the users that should be granted access</summary>
        public bool? IncludeUsers { get; set; }

        /// <summary>Includes information about the number of users that should be granted access</summary>
        public bool? IncludeUserCount { get; set; }

        /// <summary>Includes information about user groups associated with this access right</summary>
        public bool? IncludeUserGroups { get; set; }

        /// <summary>Includes information about the number of user groups associated with this access right</summary>
        public bool? IncludeUserGroupCount { get; set; }

        /// <summary>Includes information about the locks that should be unlocked</summary>
        public bool? IncludeLocks { get; set; }

        /// <summary>Includes information about the number of locks that should be unlocked</summary>
        public bool? IncludeLockCount { get; set; }

        /// <summary>Includes information about lock groups associated with this access right</summary>
        public bool? IncludeLockGroups { get; set; }

        /// <summary>Includes information about the number of lock groups associated with this access right</summary>
        public bool? IncludeLockGroupCount { get; set; }

        /// <summary>Includes information about the created and updated user that made the access right</summary>
        public bool? IncludeMetaData { get; set; }
    }
}
