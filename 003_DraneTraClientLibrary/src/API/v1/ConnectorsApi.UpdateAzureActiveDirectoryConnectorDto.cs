/*
 * Body posted to update an organisation's Azure Active Directory connector settings.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    using System;

    public class UpdateAzureActiveDirectoryConnectorDto 
    {
        public Guid? TenantId { get; set; }
        public bool IsEnabled { get; set; }
    }
}
