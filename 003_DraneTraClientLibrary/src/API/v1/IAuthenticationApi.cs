/*
 * Declares token and password calls that take only a DTO and a cancellation token, with no
 * organisation id. Requesting and refreshing both yield an AuthenticationTokenDto; forgot, reset
 * and change password yield no body.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DraneTra.ClientLibrary.API.v1
{
    public interface IAuthenticationApi
    {
        Task<ApiRequestResult<AuthenticationTokenDto>> RequestTokenAsync(RequestTokenDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult<AuthenticationTokenDto>> RefreshAccessTokenAsync(
            RefreshTokenDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> ForgotPasswordAsync(ForgotPasswordDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> ResetPasswordAsync(ResetPasswordDto dto, CancellationToken cancellationToken = default);

        Task<ApiRequestResult> ChangePasswordAsync(ChangePasswordDto dto, CancellationToken cancellationToken = default);
    }
}
