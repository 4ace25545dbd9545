namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines an organisation's licence data
    /// </summary>
    public class LicenceDataDto
    {
        /// <summary>
        /// The licence data expected by the lock hardware
        /// </summary>
        public string LicenceData { get; set; }
    }
}
