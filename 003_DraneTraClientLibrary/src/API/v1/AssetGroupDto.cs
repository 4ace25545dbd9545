/*
 * Holds an asset group with its owning organisation and, optionally, its member assets and linked
 * asset access rights, each reduced to ids and display fields.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// An asset group; Assets and AssetAccessRights are filled only when the request options ask
    /// for them.
    /// </summary>
    public class AssetGroupDto : ChangeTrackingDto
    {
        public int AssetGroupId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public OrganisationDto Organisation { get; set; }
        public List<AssetDto> Assets { get; set; }
        public List<AssetAccessRightDto> AssetAccessRights { get; set; }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }

        public class AssetDto
        {
            public int AssetId { get; set; }
            public string UID { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// This nested type, not the namespace-level AssetAccessRightDto, is what the
        /// AssetAccessRights list holds, so only an id and a name come back per right.
        /// </summary>
        public class AssetAccessRightDto
        {
            public int AssetAccessRightId { get; set; }
            public string Name { get; set; }
        }
    }
}
