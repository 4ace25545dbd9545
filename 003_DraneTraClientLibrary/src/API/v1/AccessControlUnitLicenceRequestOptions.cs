/*
 * Options type for licence queries; it has no members to set.
 */
namespace DraneTra.ClientLibrary.API.v1
{
    public class AccessControlUnitLicenceRequestOptions
    {
    }
}
