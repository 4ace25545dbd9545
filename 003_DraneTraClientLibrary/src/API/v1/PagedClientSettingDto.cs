#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents client setting with single key and value.
    /// </summary>
    public class PagedClientSettingDto
    {
        /// <summary>
        /// Gets or sets the unique ID of the client setting.
        /// </summary>
        public int ClientSettingId { get; set; }
        /// <summary>
        /// Gets or sets the setting key.
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Gets or sets the setting value.
        /// </summary>
        public string? Value { get; set; }
    }
}
