/*
 * Holds one optional integer size for a QR code request.
 */
namespace DraneTra.ClientLibrary.API.v1.Organisations
{
    public class QrCodeRequestOptions
    {
        public int? Size { get; set; }
    }
}
