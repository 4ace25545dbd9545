#nullable enable


namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents the authentication card values that should be added or changed in the authentication card.
	/// </summary>
	public class UpdateAuthenticationCardDto
	{
		/// <summary>
		/// Gets or sets the data content of the authentication card.
		/// </summary>
		public string? Data { get; set; }

		/// <summary>
		/// Gets or sets the description of the authentication card.
		/// </summary>
		public string? Description { get; set; }

		/// <summary>
		/// Gets or sets the user record to associated with this card, if any.
		/// </summary>
		public int? UserId { get; set; }

		/// <summary>
		/// Whether the authentication card is disabled.
		/// </summary>
		public bool IsDisabled { get; set; }
	}
}
