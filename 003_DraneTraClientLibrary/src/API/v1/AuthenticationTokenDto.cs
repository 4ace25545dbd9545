#nullable enable

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents the generated token.
	/// </summary>
	public class AuthenticationTokenDto
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationTokenDto"/> class.
		/// </summary>
		public AuthenticationTokenDto()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationTokenDto"/> class.
		/// </summary>
		/// <param name="userName"></param>
		/// <param name="token"></param>
		/// <param name="expiresIn"></param>
		public AuthenticationTokenDto(string userName, string token, int expiresIn)
		{
			// RefreshToken and AccessLevel are not set by this constructor and stay null until
			// assigned or deserialised.
			UserName = userName;
			Token = token;
			// ExpiresIn is kept exactly as given; no unit conversion or expiry time is computed
			// here.
			ExpiresIn = expiresIn;
		}

		/// <summary>
		/// Gets or sets the username.
		/// </summary>
		public string? UserName { get; set; }

		/// <summary>
		/// Gets or sets the token.
		/// </summary>
		public string? Token { get; set; }

		/// <summary>
		/// Gets or sets the refresh token.
		/// </summary>
		public string? RefreshToken { get; set; }

		/// <summary>
		/// Gets or sets the expires in.
		/// </summary>
		public int ExpiresIn { get; set; }

		/// <summary>
		/// Gets or sets the access level, delineating between read-only and read-write access.
		/// </summary>
		public string? AccessLevel { get; set; }
	}
}
