/*
 * Describes one access control unit licence with its acquisition, earliest revocation and expiry
 * times in UTC.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitLicenceDto
    {
        public int AccessControlUnitLicenceId { get; set; }

        public AccessControlUnitDto AccessControlUnit { get; set; }

        public DateTime AcquisitionTimeUtc { get; set; }

        public DateTime EarliestRevokationTimeUtc { get; set; }

        public DateTime ExpirationTimeUtc { get; set; }

        /// <summary>
        /// A reduced view of the unit holding the licence, separate from the fuller
        /// AccessControlUnitDto type in the same namespace.
        /// </summary>
        public class AccessControlUnitDto
        {
            public int AccessControlUnitId { get; set; }

            public string Name { get; set; }

            public byte[] SystemId { get; set; }
        }
    }
}
