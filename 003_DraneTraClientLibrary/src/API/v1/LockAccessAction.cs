namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents the type of an action that is performed on a lock access (control unit usage) log entry.
    /// </summary>
    public enum LockAccessAction : short
    {
        /// <summary>
        /// Unlocked.
        /// </summary>
        Unlocked = 0,              // Locked or closed -> Unlocked

        /// <summary>
        /// Locked.
        /// </summary>
        Locked = 1,                // Unlocked -> Locked

        /// <summary>
        /// Opened.
        /// </summary>
        Opened = 2,                // Unlocked or closed -> Opened

        /// <summary>
        /// Closed.
        /// </summary>
        Closed = 3,                // Open -> Closed

        /// <summary>
        /// Connected.
        /// </summary>
        Connected = 4,             // -> Connected

        /// <summary>
        /// Disconnected.
        /// </summary>
        Disconnected = 5           // Connected/Opened/Unlocked/Closed/Locked -> Disconnected
    }
}
