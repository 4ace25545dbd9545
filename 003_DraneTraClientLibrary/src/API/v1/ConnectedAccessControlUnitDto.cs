#nullable enable

using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents a module.
	/// </summary>
	public sealed class ConnectedAccessControlUnitDto
	{
		/// <summary>
		/// Gets or sets the ID of the ConnectedAccessControlUnit in the GALNEREL-Lock database.
		/// </summary>
		public int ConnectedAccessControlUnitId { get; set; }

		/// <summary>
		/// Gets or sets the GUID of the organisation that contains this ConnectedAccessControlUnit.
		/// </summary>
		public Guid OrganisationGuid { get; set; }

		/// <summary>
		/// Gets or sets the unique ID of the ConnectedAccessControlUnit.
		/// </summary>
		public ulong SystemId { get; set; }

		/// <summary>
		/// Gets or sets the ID of the ConnectedAccessControlUnit in hexadecimal.
		/// </summary>
		public string SystemIdHex { get; set; } = null!;

		/// <summary>
		/// Gets or sets the timestamp of when the ConnectedAccessControlUnit was last synchronized (with its associated entry on the central database) <see cref="Organisation"/>.
		/// </summary>
		public DateTime LastSynchronizationTimestamp { get; set; }

		/// <summary>
		/// Gets or sets the remote concurrency token, which tries to prevent concurrent updates of the module.
		/// </summary>
		/// <remarks>
		/// This value corresponds to the update message timestamp in the client application.
		/// </remarks>
		public DateTime RemoteConcurrencyToken { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the last message sent by this module.
		/// </summary>
		public DateTime? LastMessageTimestamp { get; set; }

		/// <summary>
		/// Gets or sets a list of locks that have been reported by this module.
		/// </summary>
		public List<ConnectedLockDto>? Locks { get; set; }
		
		/// <summary>
		/// Gets or sets a list of errors that this module has reported.
		/// </summary>
		public List<ConnectedAccessControlUnitErrorDto>? Errors { get; set; }
	}
}
