/*
 * Declares the data shapes for asset log entries. AssetLogDto describes one entry with its nested
 * summary types, AssetLogRequestFilter narrows a log query, and AssetLogRequestOptions has no
 * members. The nested classes hold only a few fields each, such as ids, names and descriptions of
 * the related asset, user, card, lock, control unit, organisation and rights.
 */
using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Related records use the nested classes declared inside this type. They share names with
    /// other DTO types, so the property types here resolve to the nested ones. For example,
    /// AssetAccessRight is the two-field nested AssetAccessRightDto, not the full one used by the
    /// access rights client.
    /// </summary>
    public class AssetLogDto
    {
        public int AssetLogId { get; set; }

        public DateTime Timestamp { get; set; }

        public AssetAction Action { get; set; }

        public AssetLogLevel LogLevel { get; set; }

        public ErrorType ErrorType { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// SystemId is a byte array here and in AccessControlUnitDto, whereas the log filter takes
        /// SystemId as a string.
        /// </summary>
        public byte[] SystemId { get; set; }

        public byte LockIndex { get; set; }

        public OrganisationDto Organisation { get; set; }

        public AssetDto Asset { get; set; }

        public UserDto User { get; set; }

        public string ExternalUserId { get; set; }

        public AccessControlUnitDto AccessControlUnit { get; set; }

        public LockDto Lock { get; set; }

        public AuthenticationCardDto AuthenticationCard { get; set; }

        public AccessRightDto AccessRight { get; set; }

        public AssetAccessRightDto AssetAccessRight { get; set; }

        /// <summary>
        /// Four flags paired by name with the User, AuthenticationCard, AccessRight and
        /// AssetAccessRight references above.
        /// </summary>
        public bool UnknownUser { get; set; }

        public bool UnknownAuthenticationCard { get; set; }

        public bool UnknownAccessRight { get; set; }

        public bool UnknownAssetAccessRight { get; set; }

        public class AssetDto
        {
            public int AssetId { get; set; }

            public string UID { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }
        }

        public class UserDto
        {
            public int UserId { get; set; }

            public string Email { get; set; }

            public string UserName { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }
        }

        public class AuthenticationCardDto
        {
            public int AuthenticationCardId { get; set; }

            public string UID { get; set; }

            public string Data { get; set; }

            public bool IsDisabled { get; set; }

            public string Description { get; set; }
        }

        public class LockDto
        {
            public int LockId { get; set; }

            public byte Index { get; set; }

            public string Description { get; set; }
        }

        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }

            public string Name { get; set; }

            public string Address { get; set; }

            public double? Latitude { get; set; }

            public double? Longitude { get; set; }

            public byte[] SystemId { get; set; }
        }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }

            public string Name { get; set; }
        }

        public class AccessRightDto
        {
            public int AccessRightId { get; set; }

            public string Name { get; set; }
        }

        public class AssetAccessRightDto
        {
            public int AssetAccessRightId { get; set; }

            public string Name { get; set; }
        }
    }

    /// <summary>
    /// Lists hold several accepted values for one field. Nullable ids and dates let a field be left
    /// unset, and After and Before bound the entry time range from either side.
    /// </summary>
    public class AssetLogRequestFilter
    {
        public string FreeTextSearch { get; set; }

        public List<AssetAction> Action { get; set; }

        public List<AssetLogLevel> LogLevels { get; set; }
        
        public List<ErrorType> ErrorTypes { get; set; }

        /// <summary>
        /// Bytes, matching the type of LockIndex on an entry and Index on LockDto.
        /// </summary>
        public List<byte> LockIndices { get; set; }

        public string AssetUID { get; set; }

        public string AssetName { get; set; }

        public string AssetDescription { get; set; }

        public string LockDescription { get; set; }

        public string SystemId { get; set; }

        public string AccessControlUnitName { get; set; }

        public string UserFullName { get; set; }

        public string CardUID { get; set; }

        public string CardDescription { get; set; }

        public int? AccessControlUnitId { get; set; }

        public int? AssetId { get; set; }
        
        public int? UserId { get; set; }

        public int? LockId { get; set; }

        public DateTime? After { get; set; }

        public DateTime? Before { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries no settings.
    /// </summary>
    public class AssetLogRequestOptions
    {
    }
}
