namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Every flag counts as false when left null. Each flag set to true adds the matching data to
    /// every unit returned.
    /// </summary>
    public class AccessControlUnitRequestOptions
    {
        /// <summary>
        /// Indicates whether keys (shared offline key, shared online key and installation key) should be included. Default is false.
        /// </summary>
        public bool? IncludeKeys { get; set; }

        /// <summary>
        /// Indicates whether change tracking information will be included or not. Default is false.
        /// </summary>
        public bool? IncludeChangeTrackingInformation { get; set; }

        /// <summary>
        /// Indicates whether meta data will be included or not. Default is false.
        /// </summary>
        public bool? IncludeMetaData { get; set; }

        /// <summary>
        /// Indicates whether locks will be included or not. Default is false.
        /// </summary>
        public bool? IncludeLocks { get; set; }

        /// <summary>
        /// Indicates whether licence information will be included or not. Default is false.
        /// </summary>
        public bool? IncludeLicenceInformation { get; set; }
    }
}
