#nullable enable

using System;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Contains the information needed to request a new access token.
	/// </summary>
	public class RequestTokenDto
	{
		/// <summary>
		/// Gets or sets the user name or email.
		/// </summary>
		public string? UserNameOrEmail { get; set; }

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		public string? Password { get; set; }

		/// <summary>
		/// Gets or sets the device id.
		/// </summary>
		public byte[]? DeviceId { get; set; }

		/// <summary>
		/// Optional: contains the Organisation GUID, which if passed along will mean that the endpoint will return a 400 Bad Request if the user with the passed <see cref="UserNameOrEmail"/> is not a member of the organisation with that GUID.
		/// </summary>
		/// <remarks>
		/// When the <see cref="UserNameOrEmail"/> is a unique user email, the Organisation GUID is ignored.
		/// </remarks>
		public Guid? OrganisationGuid { get; set; }
	}
}
