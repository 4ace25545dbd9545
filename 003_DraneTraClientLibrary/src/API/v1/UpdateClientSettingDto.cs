#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents the values needed to update a client setting directly.
    /// </summary>
    public class UpdateClientSettingDto
    {
		/// <summary>
		/// The client setting key.
		/// </summary>
		public string Key { get; set; }
        /// <summary>
        /// The value to store for the provided client setting.
        /// </summary>
        /// <remarks>
        /// The type of serialization on the value is defined by the combination of values for OS, Device, and Protocol.
        /// </remarks>
        public string? Value { get; set; }
    }
}
