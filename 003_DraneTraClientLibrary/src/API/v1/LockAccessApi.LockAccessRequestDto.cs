/*
 * Body for a key request: lock system and index, device id, optional access right, and time
 * offset.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class LockAccessRequestDto
    {
        public int? AccessRightId { get; set; }
        public byte[] LockSystemId { get; set; }
        public byte LockIndex { get; set; }
        public double SecondsFromUtc { get; set; }
        public byte[] DeviceId { get; set; }
    }
}
