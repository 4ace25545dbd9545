/*
 * Keeps one access token, refresh token and access level in memory and hands them out to callers.
 * A login call sends credentials, and a refresh sends the current token pair, to the
 * authentication API; the reply is stored under a single lock. The silent call returns the stored
 * token while it is fresh and refreshes it otherwise. Clearing wipes the tokens and cancels a
 * shared token source, so a login or refresh that started before the clear cannot write its reply
 * afterwards. Acquire failures come back as AcquireTokenResult values instead of being thrown.
 */
using DraneTra.ClientLibrary.API.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary
{
    /// <summary>
    /// Provides methods for obtaining an API access token and refreshing that token.
    /// </summary>
    public class TokenService : ITokenService
    {
        private readonly AuthenticationApi _authenticationApi;
        /// <summary>
        /// A negative offset of -300 seconds, added to the server's token lifetime, so a token
        /// counts as expired five minutes early.
        /// </summary>
        private readonly double _refreshBeforeExpiredTimeInSeconds;
        /// <summary>
        /// Shared by the acquire and refresh calls made since the last clear. ClearTokensAsync
        /// cancels it and sets it to null, so the next call creates a new one.
        /// </summary>
        private CancellationTokenSource _onClearCancellationTokenSource;
        private string _accessToken;
        private string _refreshToken;
        private string _accessLevel;
        /// <summary>
        /// Guards the four token fields and the token source; every read and write of them happens
        /// inside this lock.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// MinValue means that no stored token counts as fresh.
        /// </summary>
        private DateTime _accessTokenValidUntilUtc = DateTime.MinValue;

        /// <summary>
        /// Create a token service instance.
        /// </summary>
        /// <param name="communicationService"><see cref="ICommunicationService"/> instance responsible for communicating 
        /// with the remote api host.</param>
        public TokenService(ICommunicationService communicationService)
        {
            _authenticationApi = new AuthenticationApi(communicationService);
            _refreshBeforeExpiredTimeInSeconds = 5 * 60 * -1;
        }

        public async Task<AcquireTokenResult> AcquireAccessTokenAsync(Guid organisationGuid, string userNameOrEmail, string password, byte[] deviceId, CancellationToken cancellationToken = default)
        {
            // Reorders the arguments for the private overload, which takes the organisation GUID
            // as nullable.
            return await AcquireAccessTokenAsync(userNameOrEmail, password, deviceId, organisationGuid, cancellationToken);
        }

        public async Task<AcquireTokenResult> AcquireAccessTokenAsync(string userNameOrEmail, string password, byte[] deviceId, CancellationToken cancellationToken = default)
        {
            return await AcquireAccessTokenAsync(userNameOrEmail, password, deviceId, null, cancellationToken);
        }

        private async Task<AcquireTokenResult> AcquireAccessTokenAsync(string userNameOrEmail, string password, byte[] deviceId, Guid? organisationGuid, CancellationToken cancellationToken)
        {
            try
            {
                // Taken before the request is sent. A clear issued while the request is running
                // makes the store below throw, and the call reports Cancelled.
                var onClearCancellationToken = GetOnClearCancellationToken();

                var result = await _authenticationApi.RequestTokenAsync(new RequestTokenDto
                {
                    UserNameOrEmail = userNameOrEmail,
                    Password = password,
                    OrganisationGuid = organisationGuid,
                    DeviceId = deviceId
                }, cancellationToken);

                // A caller who cancels after the reply has arrived still gets Cancelled, and
                // nothing is stored.
                cancellationToken.ThrowIfCancellationRequested();

                if (!result.Succeeded)
                {
                    return new AcquireTokenResult(result.RequestError, result.ValidationResults);
                }

                lock (_lock)
                {
                    // Checked under the same lock that ClearTokensAsync takes to cancel, so a
                    // clear cannot land between this check and the writes.
                    onClearCancellationToken.ThrowIfCancellationRequested();

                    _accessToken = result.Data.Token;
                    _refreshToken = result.Data.RefreshToken;
                    _accessLevel = result.Data.AccessLevel;
                    // Example: an ExpiresIn of 3600 stores an expiry 3300 seconds from now. An
                    // ExpiresIn of 300 or less puts the expiry at or before now, so every silent
                    // call refreshes.
                    _accessTokenValidUntilUtc = DateTime.UtcNow.AddSeconds(result.Data.ExpiresIn).AddSeconds(_refreshBeforeExpiredTimeInSeconds);
                }

                return new AcquireTokenResult(result.Data.Token, result.Data.AccessLevel);
            }
            catch (OperationCanceledException)
            {
                // Reached when either the caller's token or a clear cancels the call.
                return new AcquireTokenResult(TokenServiceError.Cancelled);
            }
            catch (Exception exception)
            {
                // Any other exception is wrapped in the result instead of being rethrown.
                return new AcquireTokenResult(exception);
            }
        }

        public async Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(CancellationToken cancellationToken = default)
        {
            return await AcquireAccessTokenSilentlyAsync(false, cancellationToken);
        }

        /// <summary>
        /// Decides in this order. A stored token that is still fresh is returned unless
        /// forceRefresh is set. With no stored access token or refresh token, the call fails with
        /// TokenRefreshUnavailable, so AcquireAccessTokenAsync must succeed first. Otherwise the
        /// stored pair is exchanged for a new one.
        /// </summary>
        public async Task<AcquireTokenResult> AcquireAccessTokenSilentlyAsync(bool forceRefresh, CancellationToken cancellationToken = default)
        {
            try
            {
                string currentRefreshToken = null;
                string currentAccessToken = null;
                CancellationToken onClearCancellationToken;

                lock (_lock)
                {
                    // Freshness is judged against the early expiry, so a token within five minutes
                    // of its real expiry goes on to a refresh.
                    if (!forceRefresh && _accessToken != null && DateTime.UtcNow < _accessTokenValidUntilUtc)
                    {
                        return new AcquireTokenResult(_accessToken, _accessLevel);
                    }

                    if (_accessToken == null || _refreshToken == null)
                    {
                        return new AcquireTokenResult(TokenServiceError.TokenRefreshUnavailable);
                    }

                    // Copied so that the request runs outside the lock with a consistent pair,
                    // even if another call replaces the fields in the meantime.
                    currentAccessToken = _accessToken;
                    currentRefreshToken = _refreshToken;

                    // Taken with the snapshot, so a clear that happens after it cancels the
                    // store below.
                    onClearCancellationToken = GetOnClearCancellationToken();
                }

                // Callers who find the token stale at the same time each send a refresh with the
                // same pair, and whichever reply is stored last remains.
                var result = await _authenticationApi.RefreshAccessTokenAsync(new RefreshTokenDto
                {
                    Token = currentAccessToken,
                    RefreshToken = currentRefreshToken
                }, cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                if (!result.Succeeded)
                {
                    return new AcquireTokenResult(result.RequestError, result.ValidationResults);
                }

                lock (_lock)
                {
                    // The same check as in the login path: a clear made after the snapshot
                    // discards this reply.
                    onClearCancellationToken.ThrowIfCancellationRequested();

                    _accessToken = result.Data.Token;
                    _refreshToken = result.Data.RefreshToken;
                    _accessLevel = result.Data.AccessLevel;
                    _accessTokenValidUntilUtc = DateTime.UtcNow.AddSeconds(result.Data.ExpiresIn).AddSeconds(_refreshBeforeExpiredTimeInSeconds);
                }

                return new AcquireTokenResult(result.Data.Token, result.Data.AccessLevel);
            }
            catch (OperationCanceledException)
            {
                return new AcquireTokenResult(TokenServiceError.Cancelled);
            }
            catch (Exception exception)
            {
                return new AcquireTokenResult(exception);
            }
        }

        /// <summary>
        /// Cancelling before nulling the source makes every token handed out since the previous
        /// clear fire, while later calls get a new, uncancelled source. The work is synchronous, so
        /// it returns a completed task.
        /// </summary>
        public Task ClearTokensAsync()
        {
            lock (_lock)
            {
                if (_onClearCancellationTokenSource != null)
                {
                    _onClearCancellationTokenSource.Cancel();
                    _onClearCancellationTokenSource = null;
                }

                _accessToken = null;
                _refreshToken = null;
                _accessLevel = null;
                _accessTokenValidUntilUtc = DateTime.MinValue;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates the source on first use and returns its token. Calling it from inside the silent
        /// path's lock is allowed because C# locks are re-entrant for the same thread.
        /// </summary>
        private CancellationToken GetOnClearCancellationToken()
        {
            lock (_lock)
            {
                if (_onClearCancellationTokenSource == null)
                {
                    _onClearCancellationTokenSource = new CancellationTokenSource();
                }

                return _onClearCancellationTokenSource.Token;
            }
        }
    }

    /// <summary>
    /// Outcome of an acquire or refresh. Each constructor sets one case: success with a token and
    /// access level, a plain error code, a wrapped exception, or an API request error with
    /// validation details.
    /// </summary>
    public class AcquireTokenResult
    {
        public AcquireTokenResult(string accessToken, string accessLevel)
        {
            Success = true;
            AccessToken = accessToken;
            AccessLevel = accessLevel;
            Error = TokenServiceError.None;
        }

        public AcquireTokenResult(TokenServiceError error)
        {
            Success = false;
            Error = error;
        }

        public AcquireTokenResult(Exception exception)
        {
            Success = false;
            Error = TokenServiceError.Exception;
            Exception = exception;
        }

        public AcquireTokenResult(RequestError requestError, Resources.ValidationProblemDetails validationResults)
        {
            Success = false;
            Error = TokenServiceError.ApiRequestError;
            ApiRequestError = requestError;
            ValidationResults = validationResults;
        }

        /// <summary>
        /// True if a token was properly retrieved and provided, false if otherwise.
        /// </summary>
        public bool Success { get; }

        /// <summary>
        /// The access token, or null if <see cref="Success"/> is false.
        /// </summary>
        public string AccessToken { get; }

        /// <summary>
        /// The access level, or null if <see cref="Success"/> is false.
        /// </summary>
        public string AccessLevel { get; }

        /// <summary>
        /// The error reason if <see cref="Success"/> if false, otherwise set to <see cref="TokenServiceError.None"/>.
        /// </summary>
        public TokenServiceError Error { get; }

        /// <summary>
        /// Additional request error information. This will only ever be included when <see cref="Error"/> is set to
        /// <see cref="TokenServiceError.ApiRequestError"/> and will otherwise be null.
        /// </summary>
        public RequestError ApiRequestError { get; }

        /// <summary>
        /// Validation error information. This will only ever be included when <see cref="Error"/> is set to
        /// <see cref="TokenServiceError.ApiRequestError"/> and will otherwise be null.
        /// </summary>
        public Resources.ValidationProblemDetails ValidationResults { get; }

        /// <summary>
        /// Error details associated with <see cref="TokenServiceError.Exception"/>. This will only ever be included
        /// when <see cref="Error"/> is set to <see cref="TokenServiceError.Exception"/> and will otherwise be null.
        /// </summary>
        public Exception Exception { get; }
    }
}
