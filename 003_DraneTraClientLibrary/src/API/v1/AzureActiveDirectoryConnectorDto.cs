#nullable enable

using System;

namespace DraneTra.ClientLibrary.API.v1
{
	/// <summary>
	/// Represents an Azure Active Directory Connector.
	/// </summary>
	public class AzureActiveDirectoryConnectorDto
	{
		/// <summary>
		/// Gets or sets the tenant ID of the Azure Active Directory Connector.
		/// </summary>
		public Guid? TenantId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the integration is enabled.
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the integration is licensed.
		/// </summary>
		public bool IsLicensed { get; set; }
	}
}
