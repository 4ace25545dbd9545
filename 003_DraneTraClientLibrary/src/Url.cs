using System;

namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Only the joined parts are normalised here. No encoding or validation of the URL is done.
    /// </summary>
    internal class Url
    {
        /// <summary>
        /// Combines the parts of a URL using forward slashes.
        /// </summary>
        /// <param name="parts">Array of parts to combine.</param>
        /// <returns>Combined URL.</returns>
        public static string CombineParts(params string[] parts)
        {
            if (parts == null)
            {
                throw new ArgumentNullException(nameof(parts));
            }

            var result = "";

            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] == null)
                {
                    // The parameter name includes the index, such as "parts[2]", so the failing
                    // element can be identified.
                    throw new ArgumentNullException($"{nameof(parts)}[{i}]");
                }

                // Exactly one slash is placed between parts. For example, "a/" and "/b" give
                // "a/b". Slashes at the very start and end of the whole result are kept. While the
                // result is still empty, the next part is taken unchanged.
                result = (result.Length == 0) ? parts[i] : $"{result.TrimEnd('/')}/{parts[i].TrimStart('/')}";
            }

            return result;
        }
    }
}
