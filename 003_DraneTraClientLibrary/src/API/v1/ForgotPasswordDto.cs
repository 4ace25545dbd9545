#nullable enable

using System;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Contains the information needed to request a one-time password for resetting a user's password.
	/// </summary>
	public class ForgotPasswordDto
	{
		/// <summary>
		/// Contains valid email address of the user that will reset the password.
		/// </summary>
		public string? Email { get; set; }
		
		/// <summary>
		/// Optional: contains the Organisation GUID, which if passed along will mean that the endpoint will return a 400 Bad Request if the user with the passed <see cref="Email"/> is not a member of the organisation with that GUID.
		/// </summary>
		/// <remarks>
		/// When the <see cref="Email"/> is a unique user email, the Organisation GUID is ignored.
		/// </remarks>
		public Guid? OrganisationGuid { get; set; }
	}
}
