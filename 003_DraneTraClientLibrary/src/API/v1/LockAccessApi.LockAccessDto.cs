/*
 * Key request response: the access right plus opaque command byte arrays.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class LockAccessDto
    {
        public int AccessRightId { get; set; }
        public byte[] SetParametersCommand { get; set; }
        public byte[] UnlockCommand { get; set; }
    }
}
