#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents the request token.
	/// </summary>
	public class RevokeTokenDto
	{
		/// <summary>
		/// Gets or sets the device id.
		/// </summary>
		public byte[]? DeviceId { get; set; }

		/// <summary>
		/// Gets or sets the refresh token.
		/// </summary>
		public string? RefreshToken { get; set; }
	}
}
