/*
 * Removes unusable query parameters from a list in place.
 */
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.Extensions
{
    internal static class ListExtensions
    {
        /// <summary>
        /// Changes and returns the same list, so it can be chained after a collection initializer;
        /// a null list is returned as null.
        /// </summary>
        internal static List<QueryParameter> Sanitise(this List<QueryParameter> queryParameters)
        {
            if (queryParameters == null) return queryParameters;

            // Remove any entries that have a null or empty key or a null value
            for (int i = queryParameters.Count - 1; i >= 0; i--)
            {
                if (queryParameters[i] == null
                    || string.IsNullOrEmpty(queryParameters[i].Key)
                    || queryParameters[i].Value == null)
                {
                    // Walking from the end keeps RemoveAt from shifting entries that have not been
                    // checked yet.
                    queryParameters.RemoveAt(i);
                }
            }

            return queryParameters;
        }
    }
}
