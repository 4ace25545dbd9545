namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Defines a privilege
    /// </summary>
    public class PrivilegeInfoDto
    {
        /// <summary>
        /// The privilege id
        /// </summary>
        public int PrivilegeId { get; set; }

        /// <summary>
        /// The privilege name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The privilege category
        /// </summary>
        public string Category { get; set; }
    }
}
