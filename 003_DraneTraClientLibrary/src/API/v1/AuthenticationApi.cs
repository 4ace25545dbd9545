#nullable enable

using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using DraneTra.ClientLibrary.Resources;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <inheritdoc cref="IAuthenticationApi" />
	public class AuthenticationApi : ApiBase, IAuthenticationApi
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationApi"/> class, using the provided communication service to make requests against v1 of the GALNEREL-Lock API.
		/// </summary>
		/// <param name="communicationService"></param>
		public AuthenticationApi(ICommunicationService communicationService)
			: base(communicationService, new ApiVersion(1))
		{
		}

		#region Authentication and token

		/// <inheritdoc />
		public async Task<ApiRequestResult<AuthenticationTokenDto>> RequestTokenAsync(RequestTokenDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			// The extra true argument asks the communication service to send this request
			// anonymously, since no token exists yet at sign-in.
			try
			{
				// Authentication must be done anonymously!
				var result = await communicationService.PostAsJsonAsync(FormatResourceUrl("authentication/request-token"), dto, true, cancellationToken).ConfigureAwait(false);

				if (result.IsSuccessStatusCode)
				{
					var authenticationToken = await result.DeserializeJsonContent<AuthenticationTokenDto>();

					if (authenticationToken != null)
					{
						// Cancellation is checked again after the token has been read, so a
						// cancelled sign-in surfaces as an error result from the catch block even
						// when the server already answered.
						cancellationToken.ThrowIfCancellationRequested(); // this is because requesting a token is a special call that's outside of the flow of our querying, and so cancelling needs to happen a little differently

						return ApiRequestResult<AuthenticationTokenDto>.Ok(authenticationToken);
					}
					else
					{
						return ApiRequestResult<AuthenticationTokenDto>.Error(RequestError.ParseResponseError);
					}
				}

				var requestError = result.StatusCodeToRequestError();
				var validationProblemDetails = await result.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<AuthenticationTokenDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult<AuthenticationTokenDto>.Error(e);
			}
		}

		/// <summary>
		/// Refreshing is also sent anonymously, so an expired access token is never attached to the
		/// request that replaces it.
		/// </summary>
		public async Task<ApiRequestResult<AuthenticationTokenDto>> RefreshAccessTokenAsync(RefreshTokenDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Authentication must be done anonymously!
				var result = await communicationService.PostAsJsonAsync(FormatResourceUrl("authentication/refresh-token"), dto, true, cancellationToken).ConfigureAwait(false);

				if (result.IsSuccessStatusCode)
				{
					var authenticationToken = await result.DeserializeJsonContent<AuthenticationTokenDto>();

					if (authenticationToken != null)
					{
						// Same late cancellation check as at sign-in; it throws into the catch
						// below and becomes an error result.
						cancellationToken.ThrowIfCancellationRequested(); // this is because refreshing a token is a special call that's outside of the flow of our querying, and so cancelling needs to happen a little differently

						return ApiRequestResult<AuthenticationTokenDto>.Ok(authenticationToken);
					}
					else
					{
						return ApiRequestResult<AuthenticationTokenDto>.Error(RequestError.ParseResponseError);
					}
				}

				var requestError = result.StatusCodeToRequestError();
				var validationProblemDetails = await result.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult<AuthenticationTokenDto>.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult<AuthenticationTokenDto>.Error(e);
			}
		}

		#endregion

		#region Passwords

		public async Task<ApiRequestResult> ForgotPasswordAsync(ForgotPasswordDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Sent anonymously because a user who forgot the password has no token to
				// authenticate with.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("authentication/forgot-password"), dto, true, cancellationToken).ConfigureAwait(false); // this calls needs to be anonymous

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}

		public async Task<ApiRequestResult> ResetPasswordAsync(ResetPasswordDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Sent anonymously like forgot-password: the user who resets the password is
				// signed out, and the temporary password identifies them.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("authentication/reset-password"), dto, true, cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}

		public async Task<ApiRequestResult> ChangePasswordAsync(ChangePasswordDto dto, CancellationToken cancellationToken = default)
		{
			if (dto == null) throw new ArgumentNullException(nameof(dto));

			try
			{
				// Changing a password needs the signed-in user, so the request carries the current
				// credentials.
				var response = await communicationService.PostAsJsonAsync(FormatResourceUrl("authentication/change-password"), dto, cancellationToken).ConfigureAwait(false);

				if (response.IsSuccessStatusCode)
				{
					return ApiRequestResult.Ok();
				}

				var requestError = response.StatusCodeToRequestError();
				var validationProblemDetails = await response.DeserializeJsonContent<ValidationProblemDetails>()
					.ConfigureAwait(false);

				return ApiRequestResult.Error(requestError, validationProblemDetails);
			}
			catch (Exception e)
			{
				return ApiRequestResult.Error(e);
			}
		}

		#endregion
	}
}
