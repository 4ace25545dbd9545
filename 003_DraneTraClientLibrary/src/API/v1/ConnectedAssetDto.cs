#nullable enable

using System;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents an asset.
	/// </summary>
	public sealed class ConnectedAssetDto
	{
		/// <summary>
		/// Gets or sets the ID of the connected module in the GALNEREL-Lock database.
		/// </summary>
		public int ConnectedAssetId { get; set; }

		/// <summary>
		/// Gets or sets the unique ID of the connected asset.
		/// </summary>
		public string Uid { get; set; } = null!;

		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		public DateTime Timestamp { get; set; }

		/// <summary>
		/// Gets or sets the UID of the card that made the connected asset report.
		/// </summary>
		public string? CardUid { get; set; }
	}
}
