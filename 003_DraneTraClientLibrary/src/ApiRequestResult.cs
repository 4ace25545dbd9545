using DraneTra.ClientLibrary.Resources;
using System;

namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Outcome of a call without data. RequestError is None on success; ValidationResults holds
    /// the server's problem details and Exception the exception, where there is one.
    /// </summary>
    public class ApiRequestResult
    {
        protected ApiRequestResult(RequestError requestError, ValidationProblemDetails validationResults, Exception exception)
        {
            RequestError = requestError;
            ValidationResults = validationResults;
            Exception = exception;
        }

        public bool Succeeded => RequestError == RequestError.None;

        public RequestError RequestError { get; }

        public ValidationProblemDetails ValidationResults { get; }

        public Exception Exception { get; }

        public static ApiRequestResult Ok() => new ApiRequestResult(RequestError.None, null, null);

        public static ApiRequestResult Error(RequestError requestError, ValidationProblemDetails validationResults = null) => new ApiRequestResult(requestError, validationResults, null);

        public static ApiRequestResult Error(Exception exception) => new ApiRequestResult(RequestError.Exception, null, exception);
    }

    /// <summary>
    /// Outcome of a call that returns data; Data is set only by Ok.
    /// </summary>
    public class ApiRequestResult<T> : ApiRequestResult
    {
        private ApiRequestResult(T data, RequestError requestError, ValidationProblemDetails validationResults, Exception exception)
            : base(requestError, validationResults, exception)
        {
            Data = data;
        }

        public T Data { get; }

        public static ApiRequestResult<T> Ok(T data) => new ApiRequestResult<T>(data, RequestError.None, null, null);

        public static new ApiRequestResult<T> Error(RequestError requestError, ValidationProblemDetails validationResults = null) => new ApiRequestResult<T>(default, requestError, validationResults, null);

        public static new ApiRequestResult<T> Error(Exception exception) => new ApiRequestResult<T>(default, RequestError.Exception, null, exception);
    }
}
