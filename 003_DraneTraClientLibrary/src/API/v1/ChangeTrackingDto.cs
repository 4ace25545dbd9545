#nullable enable

using System;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents who created an object and when.
	/// </summary>
	public class ChangeTrackingDto
	{
		// Why so many properties here? Because this can be consistent between the different views of user information throughout the API, and it allows us to fetch just the UserId and not load the User in those contexts)

		/// <summary>
		/// Contains the user for whom the authentication card was created.
		/// </summary>
		/// <remarks>Will be <see langword="null"/> if <see cref="CreatedByExternalId"/> is not <see langword="null"/> e.g. changes initiated <see langword="by"/> the API.</remarks>
		public ChangeTrackingUserDto? CreatedBy { get; set; }

		/// <summary>
		/// Contains an identifier for an external system where created the entity represented by this instance.
		/// </summary>
		/// <remarks>
		/// This value will only be populated in cases where <see cref="CreatedBy"/> is <see langword="null"/> and will contain the ID associated with the ID in an external system for the API caller.
		/// </remarks>
		public string? CreatedByExternalId { get; set; }

		/// <summary>
		/// Contains the timestamp for when the user represented by this instance created this object.
		/// </summary>
		public DateTime? CreatedOnUtc { get; set; }

		/// <summary>
		/// Contains the user for whom the object was updated.
		/// </summary>
		/// <remarks>Will be <see langword="null"/> if <see cref="UpdatedByExternalId"/> is not <see langword="null"/> e.g. changes initiated <see langword="by"/> the API.</remarks>
		public ChangeTrackingUserDto? UpdatedBy { get; set; }

		/// <summary>
		/// Contains an identifier for an external system where updated the entity represented by this instance.
		/// </summary>
		/// <remarks>
		/// This value will only be populated in cases where <see cref="UpdatedBy"/> is <see langword="null"/> and will contain the ID associated with the ID in an external system for the API caller.
		/// </remarks>
		public string? UpdatedByExternalId { get; set; }

		/// <summary>
		/// Contains the timestamp for when the user represented by this instance updated this object.
		/// </summary>
		public DateTime? UpdatedOnUtc { get; set; }

		/// <summary>
		/// Contains the meta data associated with this object.
		/// </summary>
		public MetaDataDto? MetaData { get; set; }

		/// <summary>
		/// Represents a user, possibly by containing the important data for the user.
		/// </summary>
		public class ChangeTrackingUserDto
		{
			/// <summary>
			/// Contains the ID of the user represented by this instance.
			/// </summary>
			public int UserId { get; set; }
			/// <summary>
			/// Contains the email of the user represented by this instance.
			/// </summary>
			public string? Email { get; set; }
			/// <summary>
			/// Contains the user name of the user represented by this instance.
			/// </summary>
			public string? UserName { get; set; }
			/// <summary>
			/// Contains the first name of the user represented by this instance.
			/// </summary>
			public string? FirstName { get; set; }
			/// <summary>
			/// Contains the last name of the user represented by this instance.
			/// </summary>
			public string? LastName { get; set; }
		}
	}
}
