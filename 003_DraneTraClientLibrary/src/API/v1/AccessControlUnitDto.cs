using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// The full view of a unit. Keys, locks, licence and change tracking appear only when requested
    /// through AccessControlUnitRequestOptions.
    /// </summary>
    public class AccessControlUnitDto : ChangeTrackingDto
    {
        public int AccessControlUnitId { get; set; }

        /// <summary>
        /// User friendly name of the access control unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Physical address of the access control unit.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// A comma separated list of tags used for sorting and filtering. Example: tag1,tag2,tag3.
        /// </summary>
        public string Tags { get; set; }

        /// <summary>
        /// Colour of the item. Example: #E5F5FA, rgb(255, 0, 0), hsl(60,75%,50%), red.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Latitude of the access control unit location.
        /// </summary>
        public double? Latitude { get; set; }

        /// <summary>
        /// Longitude of the access control unit location.
        /// </summary>
        public double? Longitude { get; set; }

        /// <summary>
        /// The access control unit's unique identifier. This identifier is used to connect an asset tracking unit to its corresponding access control unit in systems where multiple units exist.
        /// </summary>
        public byte[] SystemId { get; set; }

        /// <summary>
        /// If set, this value will be used as lock charging time instead of <see cref="Settings.DefaultLockChargingTimeInSeconds"/>.
        /// </summary>
        public ushort? CustomChargingTime { get; set; }

        /// <summary>
        /// Sets all three keys to null, so they are not carried along with the object, for example
        /// when it is serialised.
        /// </summary>
        public void ClearKeys()
        {
            OfflineKey = null;
            OnlineKey = null;
            InstallationKey = null;
        }

        /// <summary>
        /// The shared offline key is used within an offline security policy to encrypt and decrypt access control unit keys.
        /// </summary>
        public byte[] OfflineKey { get; set; }

        /// <summary>
        /// The shared online key is used within an online security policy to encrypt and decrypt access control unit keys.
        /// </summary>
        public byte[] OnlineKey { get; set; }

        /// <summary>
        /// The installation key is used to encrypt and decrypt installation codes to and from a mobile client.
        /// </summary>
        public byte[] InstallationKey { get; set; }
        public bool IsLicensed { get; set; }
        public OrganisationDto Organisation { get; set; }

        /// <summary>
        /// Starts as an empty list, so it is never null unless something assigns null to it.
        /// </summary>
        public List<LockDto> Locks { get; set; } = new List<LockDto>();

        /// <summary>
        /// Null when licence information was not requested or the unit has no licence.
        /// </summary>
        public AccessControlUnitLicence Licence { get; set; }

        public class OrganisationDto
        {
            public int OrganisationId { get; set; }
            public string Name { get; set; }
        }

        public class LockDto
        {
            public int LockId { get; set; }

            /// <summary>
            /// Declared as a byte, so the index ranges from 0 to 255.
            /// </summary>
            public byte Index { get; set; }

            public string Description { get; set; }

            public int? AssetCapacity { get; set; }

            /// <summary>
            /// If set, this value will be used as lock opening time instead of <see cref="Settings.DefaultLockOpeningTimeInSeconds"/>.
            /// </summary>
            public byte? CustomOpeningTime { get; set; }
        }

        public class AccessControlUnitLicence
        {
            public System.DateTime AcquisitionTimeUtc { get; set; }
            public System.DateTime EarliestRevokationTimeUtc { get; set; }
            public System.DateTime ExpirationTimeUtc { get; set; }
        }
    }

}
