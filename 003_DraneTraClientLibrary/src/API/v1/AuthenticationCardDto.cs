/*
 * JSON shape of an authentication card. The five Required.Always properties must be present and
 * non-null or Json.NET rejects the payload, while User may be absent or null.
 */
using Newtonsoft.Json;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AuthenticationCardDto : ChangeTrackingDto
    {
        [JsonProperty(Required = Required.Always)]
        public int AuthenticationCardId { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string UID { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Data { get; set; }

        [JsonProperty(Required = Required.Always)]
        public bool IsDisabled { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Description { get; set; }

        [JsonProperty(Required = Required.Default)]
        public UserDto User { get; set; }

        /// <summary>
        /// A separate type from AssetDto.UserDto, holding only an id and a display name, both
        /// optional in the payload.
        /// </summary>
        public class UserDto
        {
            [JsonProperty(Required = Required.Default)]
            public int UserId { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string DisplayName { get; set; }
        }
    }
}
