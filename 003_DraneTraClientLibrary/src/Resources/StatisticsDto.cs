namespace DraneTra.ClientLibrary.Resources
{
    /// <summary>
    /// Counts returned by the server for one organisation. The client does no arithmetic on them;
    /// ActiveUserCount sits beside UserCount, and the activity fields split recent check-ins into
    /// seven one-day buckets.
    /// </summary>
    public class StatisticsDto
    {
        /// <summary>
        /// Total number of organisation users
        /// </summary>
        public int UserCount { get; set; }

        /// <summary>
        /// Active number of organisation users
        /// </summary>
        public int ActiveUserCount { get; set; }

        /// <summary>
        /// Number of access control units
        /// </summary>
        public int AccessControlUnitCount { get; set; }

        /// <summary>
        /// Number of locks
        /// </summary>
        public int LockCount { get; set; }

        /// <summary>
        /// Number of active access rights
        /// </summary>
        public int ActiveAccessRightCount { get; set; }

        /// <summary>
        /// Number of expired access rights
        /// </summary>
        public int ExpiredAccessRightCount { get; set; }


        #region Userroom Statistics

        /// <summary>
        /// Number of numbers of check-ins within 0 to 1 days
        /// </summary>
        public int ActivityLast0To1Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 1 to 2 days
        /// </summary>
        public int ActivityLast1To2Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 2 to 3 days
        /// </summary>
        public int ActivityLast2To3Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 3 to 4 days
        /// </summary>
        public int ActivityLast3To4Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 4 to 5 days
        /// </summary>
        public int ActivityLast4To5Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 5 to 6 days
        /// </summary>
        public int ActivityLast5To6Days { get; set; }

        /// <summary>
        /// Number of numbers of check-ins within 6 to 7 days
        /// </summary>
        public int ActivityLast6To7Days { get; set; }

        #endregion
    }
}
