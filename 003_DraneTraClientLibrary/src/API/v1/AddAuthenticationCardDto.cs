/*
 * Input for adding an authentication card; UserId may stay null, and IsDisabled defaults to false.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class AddAuthenticationCardDto
    {
        public string UID { get; set; }

        public string Data { get; set; }

        public string Description { get; set; }

        public int? UserId { get; set; }

        public bool IsDisabled { get; set; }
    }
}
