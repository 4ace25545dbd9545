/*
 * Body that AssetsApi.UpdateAssetAsync posts to a single asset; unlike AddAssetDto, it has no UID
 * and adds IsVerified.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    public class UpdateAssetDto
    {
        public string Data { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        public bool IsVerified { get; set; }

        public IEnumerable<int> AssetGroupIds { get; set; }
    }
}
