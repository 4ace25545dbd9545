using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Access data of one access control unit for the calling user: per lock the access right and
    /// the command packets (Command, Flags, then Data) that set the offline parameters and unlock.
    /// </summary>
    public class AccessControlUnitAccessDto
    {
        public int AccessControlUnitId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public byte[] SystemId { get; set; }
        public List<LockDto> Locks { get; set; } = new List<LockDto>();

        public class LockDto
        {
            public int LockId { get; set; }
            public byte Index { get; set; }
            public string Description { get; set; }
            public int AccessRightId { get; set; }
            public byte[] SetParametersCommand { get; set; }
            public byte[] UnlockCommand { get; set; }
        }
    }
}
