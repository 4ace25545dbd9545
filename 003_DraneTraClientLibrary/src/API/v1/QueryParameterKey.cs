namespace DraneTra.ClientLibrary.API.v1;

/// <summary>
/// Names of query wrapper properties.
/// </summary>
public static class QueryParameterKey
{
    /// <summary>
    /// Identifies the page index parameter.
    /// </summary>
    public const string PageIndex = "pageIndex";

    /// <summary>
    /// Identifies the page size parameter.
    /// </summary>
    public const string PageSize = "pageSize";

    /// <summary>
    /// Identifies the order by parameters.
    /// </summary>
    public const string OrderBy = "orderBy";

    /// <summary>
    /// Identifies the search query parameter.
    /// </summary>
    public const string Search = "search";
}
