/*
 * Holds the GUIDs of one GATT service and three characteristics. The status, command and response
 * GUIDs differ from the service GUID only in the last hex digit of the first group.
 */
namespace GALNEREL.BelviDor.Defines
{
    using System;

    /// <summary>
    /// Contains GUID of the service and its characteristics.
    /// </summary>
    public static class BleGattIdentifiers
    {
        public static readonly Guid communicationServiceGuid = new Guid("4B5453F0-0451-4000-B000-000000000000");
        public static readonly Guid statusCharacteristicGuid = new Guid("4B5453F1-0451-4000-B000-000000000000");
        public static readonly Guid commandCharacteristicGuid = new Guid("4B5453F2-0451-4000-B000-000000000000");
        public static readonly Guid responseCharacteristicGuid = new Guid("4B5453F3-0451-4000-B000-000000000000");
    }
}
