namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Asset access right request options
    /// </summary>
    public class AssetAccessRightRequestOptions
    {
        /// <summary>Includes information about the users that should be granted access</summary>
        public bool? IncludeUsers { get; set; }

        /// <summary>Includes information about the number of users that should be granted access</summary>
        public bool? IncludeUserCount { get; set; }

        /// <summary>Includes information about user groups associated with this asset access right</summary>
        public bool? IncludeUserGroups { get; set; }

        /// <summary>Includes information about the number of user groups associated with this asset access right</summary>
        public bool? IncludeUserGroupCount { get; set; }

        /// <summary>Includes information about the assets that should be unlocked</summary>
        public bool? IncludeAssets { get; set; }

        /// <summary>Includes information about the number of assets that should be unlocked</summary>
        public bool? IncludeAssetCount { get; set; }

        /// <summary>Includes information about asset groups associated with this asset access right</summary>
        public bool? IncludeAssetGroups { get; set; }

        /// <summary>Includes information about the number of asset groups associated with this asset access right</summary>
        public bool? IncludeAssetGroupCount { get; set; }

        /// <summary>
        /// Includes information about the created and updated user that created the asset access right.
        /// </summary>
        public bool? IncludeMetaData { get; set; }
    }
}
