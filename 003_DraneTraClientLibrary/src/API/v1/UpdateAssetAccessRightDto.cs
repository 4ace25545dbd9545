namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Request body for updating an asset access right; the same fields as the create body.
    /// </summary>
    public class UpdateAssetAccessRightDto : AddAssetAccessRightDto
    {
    }
}
