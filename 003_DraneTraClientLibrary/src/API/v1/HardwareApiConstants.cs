/*
 * Fixed sizes for keys and identifiers in the v1 hardware API; as constants, callers in other
 * assemblies keep the old value until rebuilt.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public static class HardwareApiConstants
    {
        public const int KeySize = 16;
        public const int AccessControlUnitIdSize = 8;
        public const int MaintainerIdSize = 8;
        public const int UserIdSize = 4;
        public const int DeviceIdSize = 6;
    }
}
