#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Contains the information needed to request a new password to be set for a user, via an asynchronous call.
	/// </summary>
	public class ChangePasswordDto
	{
		/// <summary>
		/// Contains the existing password of the user who wants to make a value request.
		/// </summary>
		public string? CurrentPassword { get; set; }

		/// <summary>
		/// Contains the desired new password.
		/// </summary>
		public string? NewPassword { get; set; }
	}
}
