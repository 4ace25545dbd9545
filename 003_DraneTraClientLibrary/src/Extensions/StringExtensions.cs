/*
 * Maps null or empty strings to null, so callers can treat both as unset.
 */
namespace DraneTra.ClientLibrary.Extensions
{
    internal static class StringExtensions
    {
        internal static string ToNullIfEmpty(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return null;
        }
    }
}
