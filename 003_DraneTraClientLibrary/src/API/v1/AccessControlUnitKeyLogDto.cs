/*
 * Holds one access control unit key log entry: the unit's system ID, key type, key value and UTC
 * timestamp.
 */
using System;

namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitKeyLogDto
    {
        public string SystemId { get; set; }

        public AccessControlUnitKeyType KeyType { get; set; }

        public string Key { get; set; }

        public DateTime TimestampUtc { get; set; }

        public bool? ManuallyUpdated { get; set; }
    }
}
