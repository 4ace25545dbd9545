/*
 * Two nullable flags, IncludeUser and IncludeMetaData; null means neither true nor false was
 * chosen.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class AuthenticationCardRequestOptions
    {
        public bool? IncludeUser { get; set; }

        public bool? IncludeMetaData { get; set; }
    }
}
