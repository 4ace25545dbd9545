#nullable enable


namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents an error (i.e. not a lock or authentication card error).
	/// </summary>
	public sealed class ConnectedAccessControlUnitErrorDto
	{
		/// <summary>
		/// Gets or sets the ID of the ConnectedAccessControlUnit error in the GALNEREL-Lock database.
		/// </summary>
		public int ConnectedAccessControlUnitErrorId { get; set; }

		/// <summary>
		/// Gets or sets the optional identifier of the ConnectedAccessControlUnit error.
		/// </summary>
		public string? Identifier { get; set; }

		/// <summary>
		/// Gets or sets an optional error code for the ConnectedAccessControlUnit error.
		/// </summary>
		public short ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets the message describing the ConnectedAccessControlUnit error.
		/// </summary>
		public string? Message { get; set; }
	}
}
