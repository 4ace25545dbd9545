/*
 * Enums for sort direction and for request and token errors.
 */
namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Ascending is member zero, so it is the default direction.
    /// </summary>
    public enum OrderByDirection
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// None is zero in both error enums, so an unset value reads as no error.
    /// </summary>
    public enum RequestError
    {
        None,
        Exception,
        ResourceNotFound,
        ParseResponseError,
        Unauthorized,
        Forbidden,
        BadRequest,
        InternalServerError,
        Unknown
    }

    public enum TokenServiceError
    {
        None,
        Exception,
        ApiRequestError,
        Cancelled,
        TokenRefreshUnavailable
    }
}
