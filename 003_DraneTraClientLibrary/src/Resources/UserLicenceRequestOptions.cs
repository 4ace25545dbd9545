/*
 * Declares UserLicenceRequestOptions as a class with no members.
 */
namespace DraneTra.ClientLibrary.Resources
{
    public class UserLicenceRequestOptions
    {
    }
}
