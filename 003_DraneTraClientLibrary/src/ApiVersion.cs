namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Version of the server API that an API class talks to; only the major part goes into the
    /// resource path.
    /// </summary>
    public class ApiVersion
    {
        public ApiVersion(int major, int minor = 0)
        {
            Major = major;
            Minor = minor;
        }

        public int Major { get; }

        public int Minor { get; }
    }
}
