/*
 * Request body for creating an asset: AssetsApi.AddAssetAsync posts it as JSON, and AssetGroupIds
 * carries the integer ids of asset groups.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AddAssetDto
    {
        public string UID { get; set; }

        public string Data { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        public IEnumerable<int> AssetGroupIds { get; set; }
    }
}
