/*
 * Nullable include flags that AssetsApi sends as includeUser, includeLock, includeAssetGroups and
 * includeMetaData.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class AssetRequestOptions
    {
        public bool? IncludeUser { get; set; }

        public bool? IncludeLock { get; set; }

        public bool? IncludeAssetGroups { get; set; }

        public bool? IncludeMetaData { get; set; }
    }
}
