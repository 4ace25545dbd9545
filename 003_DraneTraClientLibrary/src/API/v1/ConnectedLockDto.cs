#nullable enable

using System;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents a lock.
	/// </summary>
	public sealed class ConnectedLockDto
	{
		/// <summary>
		/// Gets or sets the ID of the connected module in the GALNEREL-Lock database.
		/// </summary>
		public int ConnectedLockId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether gets or sets a value indicating whether the connected lock is currently disconnected.
		/// </summary>
		/// <remarks>
		/// This value needs to be set to false and saved for assets to be associated going forward.
		/// </remarks>
		public bool IsOrphaned { get; set; }

		/// <summary>
		/// Gets or sets index of the connected lock.
		/// </summary>
		public byte Index { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the connected lock is currently connected.
		/// </summary>
		public bool IsConnected { get; set; }

		/// <summary>
		/// Gets or sets the timestamp containing the date and time from which point the connected lock is connected.
		/// </summary>
		public DateTime? ConnectedSince { get; set; }

		/// <summary>
		/// Gets or sets the timestamp containing the date and time from which point the connected lock is no longer connected.
		/// </summary>
		public DateTime? DisconnectedSince { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the connected lock is currently open (i.e. door physically open).
		/// </summary>
		public bool? IsOpen { get; set; }
		
		/// <summary>
		/// Gets or sets the timestamp of the last open message received from the lock.
		/// </summary>
		public DateTime? LastOpenTimestamp { get; set; }
		
		/// <summary>
		/// Gets or sets the UID of the last open card read by this lock.
		/// </summary>
		public string? LastOpenCardUid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the connected lock is currently unlocked (i.e. not physically closed).
		/// </summary>
		public bool? IsUnlocked { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the last unlock message received from the lock.
		/// </summary>
		public DateTime? LastUnlockTimestamp { get; set; }
		
		/// <summary>
		/// Gets or sets the UID of the last unlock card read by this lock.
		/// </summary>
		public string? LastUnlockCardUid { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of when the connected lock was last synchronized (with its associated entry on the central database) <see cref="Organisation" />.
		/// </summary>
		public DateTime? LastSynchronizationTimestamp { get; set; }

		/// <summary>
		/// Gets or sets the remote concurrency token, which tries to prevent concurrent updates of the module.
		/// </summary>
		/// <remarks>
		/// This value corresponds to the last update message of this connected lock in the client application.
		/// </remarks>
		public DateTime? RemoteConcurrencyToken { get; set; }

		/// <summary>
		/// Gets or sets the list of assets that are currently associated with this connected lock.
		/// </summary>
		public List<ConnectedAssetDto>? Assets { get; set; }
	}
}
