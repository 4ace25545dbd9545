/*
 * Turns sort settings into the comma-separated string that is sent as a single query parameter
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DraneTra.ClientLibrary.Extensions
{
    internal static class IEnumerableExtensions
    {
        /// <summary>
        /// Each entry with a property name becomes Name_asc or Name_desc. Any direction other than
        /// Descending counts as ascending, and entries without a name are skipped. Example: (Name,
        /// Descending) followed by (Id, Ascending) gives "Name_desc,Id_asc".
        /// </summary>
        internal static string ToQueryParameterValueString(this IEnumerable<OrderByParameter> orderByParameters)
        {
            if (orderByParameters == null || orderByParameters.Count() == 0)
            {
                return "";
            }

            var stringBuilder = new StringBuilder();
            foreach (var orderBy in orderByParameters)
            {
                if (!string.IsNullOrEmpty(orderBy.PropertyName))
                {
                    string direction = orderBy.Direction == OrderByDirection.Descending ? "desc" : "asc";
                    stringBuilder.Append($"{orderBy.PropertyName}_{direction},");
                }
            }

            return stringBuilder.ToString().TrimEnd(',');
        }


    }
}
