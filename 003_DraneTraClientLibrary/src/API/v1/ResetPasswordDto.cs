#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Contains the information needed to reset a user's password, via an asynchronous call.
	/// </summary>
	public class ResetPasswordDto
	{
		/// <summary>
		/// Contains the one-time password that was granted from the <see cref="IAuthenticationApi.ForgotPasswordAsync(ForgotPasswordDto, System.Threading.CancellationToken)"/> call.
		/// </summary>
		public string? TempPassword { get; set; }

		/// <summary>
		/// Contains the desired new password.
		/// </summary>
		public string? NewPassword { get; set; }
	}
}
