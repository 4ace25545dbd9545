#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents the generated token.
	/// </summary>
	public class RefreshTokenDto
	{
		/// <summary>
		/// Gets or sets the token.
		/// </summary>
		public string? Token { get; set; }

		/// <summary>
		/// Gets or sets the refresh token.
		/// </summary>
		public string? RefreshToken { get; set; }
	}
}
