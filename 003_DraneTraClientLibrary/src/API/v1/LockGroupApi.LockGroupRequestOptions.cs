/*
 * Three nullable switches for what a lock group fetch includes.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class LockGroupRequestOptions
    {
        public bool? IncludeAccessRights { get; set; }
        public bool? IncludeLocks { get; set; }
        public bool? IncludeMetaData { get; set; }
    }
}
