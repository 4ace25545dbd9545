/*
 * Describes the JSON for one asset that AssetsApi's get, add and update calls return, and that its
 * list call returns inside a PageDto. Properties marked Required.Always must be present and
 * non-null or Json.NET rejects the payload. The nested User, Lock and AssetGroups may be absent,
 * and a Lock may carry its access control unit. The nested classes are separate types from
 * similarly named ones elsewhere, such as AuthenticationCardDto.UserDto.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetDto : ChangeTrackingDto
    {
        /// <summary>
        /// Required.Always: when read with Json.NET, deserialization throws if this key is missing
        /// or its value is null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public int AssetId { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string UID { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Data { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Description { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string Location { get; set; }

        [JsonProperty(Required = Required.Always)]
        public bool IsVerified { get; set; }

        /// <summary>
        /// Required.Default: the key may be left out or be null, so User, Lock and AssetGroups must
        /// be null-checked before use.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public UserDto User { get; set; }

        [JsonProperty(Required = Required.Default)]
        public LockDto Lock { get; set; }

        [JsonProperty(Required = Required.Default)]
        public IEnumerable<AssetGroupDto> AssetGroups { get; set; }

        /// <summary>
        /// User fields embedded in an asset; the id, email and user name may be absent, but
        /// FirstName and LastName keys must appear even when null.
        /// </summary>
        public class UserDto
        {
            [JsonProperty(Required = Required.Default)]
            public int UserId { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Email { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string UserName { get; set; }

            /// <summary>
            /// Required.AllowNull differs from Default: the key must be present in the JSON, but
            /// its value may be null.
            /// </summary>
            [JsonProperty(Required = Required.AllowNull)]
            public string FirstName { get; set; }

            [JsonProperty(Required = Required.AllowNull)]
            public string LastName { get; set; }
        }

        public class LockDto
        {
            [JsonProperty(Required = Required.Default)]
            public int LockId { get; set; }

            /// <summary>
            /// A byte, so the index can only range from 0 to 255.
            /// </summary>
            [JsonProperty(Required = Required.Default)]
            public byte Index { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Description { get; set; }

            [JsonProperty(Required = Required.Default)]
            public AccessControlUnitDto AccessControlUnit { get; set; }

            /// <summary>
            /// Nullable byte with AllowNull: the key is required, and its value is either null or a
            /// number from 0 to 255.
            /// </summary>
            [JsonProperty(Required = Required.AllowNull)]
            public byte? CustomOpeningTime { get; set; }
        }

        public class AccessControlUnitDto
        {
            [JsonProperty(Required = Required.Default)]
            public int AccessControlUnitId { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Name { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Address { get; set; }

            /// <summary>
            /// Latitude and Longitude keys must be present, but either value may be null, so a unit
            /// can have no coordinates.
            /// </summary>
            [JsonProperty(Required = Required.AllowNull)]
            public double? Latitude { get; set; }

            [JsonProperty(Required = Required.AllowNull)]
            public double? Longitude { get; set; }

            /// <summary>
            /// By default Json.NET reads a byte array from a base64 string.
            /// </summary>
            [JsonProperty(Required = Required.Default)]
            public byte[] SystemId { get; set; }
        }

        public class AssetGroupDto
        {
            [JsonProperty(Required = Required.Default)]
            public int AssetGroupId { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Name { get; set; }

            [JsonProperty(Required = Required.Default)]
            public string Description { get; set; }
        }
    }
}
