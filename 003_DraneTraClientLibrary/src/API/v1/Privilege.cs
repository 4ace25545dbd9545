namespace DraneTra.ClientLibrary.API.v1
{
    /// <summary>
    /// Represents a privilege available in the lock server system.
    /// </summary>
    public enum Privilege: int
    {
        /// <summary>
        /// Privilege to view the users.
        /// </summary>
        ViewUsers = 1,

        /// <summary>
        /// Privilege to add an user.
        /// </summary>
        AddUser,

        /// <summary>
        /// Privilege to delete an user.
        /// </summary>
        RemoveUser,

        /// <summary>
        /// Privilege to update an user.
        /// </summary>
        UpdateUser,



        /// <summary>
        /// Privilege to view the organisation roles.
        /// </summary>
        ViewOrganisationRoles,

        /// <summary>
        /// Privilege to add an organisation role.
        /// </summary>
        AddOrganisationRole,

        /// <summary>
        /// Privilege to remove an organisation role.
        /// </summary>
        RemoveOrganisationRole,

        /// <summary>
        /// Privilege to update an organisation role.
        /// </summary>
        UpdateOrganisationRole,


        /// <summary>
        /// Privilege to view access control units.
        /// </summary>
        ViewAccessControlUnits,

        /// <summary>
        /// Privilege to add a new access control unit.
        /// </summary>
        AddAccessControlUnit,

        /// <summary>
        /// Privilege to remove an access control unit.
        /// </summary>
        RemoveAccessControlUnit,

        /// <summary>
        /// Privilege to update an access control unit.
        /// </summary>
        UpdateAccessControlUnit,


        /// <summary>
        /// Privilege to view access rights.
        /// </summary>
        ViewAccessRights,

        /// <summary>
        /// Privilege to add an access right.
        /// </summary>
        AddAccessRight,

        /// <summary>
        /// Privilege to remove an access right.
        /// </summary>
        RemoveAccessRight,

        /// <summary>
        /// Privilege to update an access right.
        /// </summary>
        UpdateAccessRight,


        /// <summary>
        /// Privilege to view the list of previous access attempts on the access control units.
        /// </summary>
        ViewAccessHistory,


        /// <summary>
        /// Privilege to show user organisation roles on the list in web interface.
        /// </summary>
        ViewUserOrganisationRoles,

        /// <summary>
        /// Privilege to set user organisation roles in the web interface.
        /// </summary>
        SetUserOrganisationRoles,


        /// <summary>
        /// Privilege to view access control unit keys.
        /// </summary>
        ViewAccessControlUnitKeys,

        /// <summary>
        /// Privilege to update access control unit keys.
        /// </summary>
        UpdateAccessControlUnitKeys,


        /// <summary>
        /// Privilege to view user groups.
        /// </summary>
        ViewUserGroups,

        /// <summary>
        /// Privilege to add a user group.
        /// </summary>
        AddUserGroup,

        /// <summary>
        /// Privilege to update a user group.
        /// </summary>
        UpdateUserGroup,

        /// <summary>
        /// Privilege to remove a user group.
        /// </summary>
        RemoveUserGroup,


        /// <summary>
        /// Privilege to view lock groups.
        /// </summary>
        ViewLockGroups,

        /// <summary>
        /// Privilege to add a lock group.
        /// </summary>
        AddLockGroup,

        /// <summary>
        /// Privilege to update a lock group.
        /// </summary>
        UpdateLockGroup,

        /// <summary>
        /// Privilege to remove a lock group.
        /// </summary>
        RemoveLockGroup,



        /// <summary>
        /// Privilege to manage user licences.
        /// </summary>
        ManageUserLicences,

        /// <summary>
        /// Privilege to manage access control unit licences.
        /// </summary>
        ManageAccessControlUnitLicences,



        /// <summary>
        /// Privilege to view statistics.
        /// </summary>
        ViewStatistics,

        /// <summary>
        /// Privilege to view the log.
        /// </summary>
        ViewLog,


        /// <summary>
        /// Privilege to import and export users.
        /// </summary>
        UserImportExport,

        /// <summary>
        /// Privilege to import and export access control units.
        /// </summary>
        AccessControlUnitImportExport,

        /// <summary>
        /// Privilege to import and export organisation roles.
        /// </summary>
        OrganisationRoleImportExport,


        /// <summary>
        /// Privilege to view notifications.
        /// </summary>
        ViewNotifications,

        /// <summary>
        /// Privilege to add a notification.
        /// </summary>
        AddNotification,

        /// <summary>
        /// Privilege to update a notification.
        /// </summary>
        UpdateNotification,

        /// <summary>
        /// Privilege to remove a notification.
        /// </summary>
        RemoveNotification,



        /// <summary>
        /// Privilege to view the Azure Active Directory configuration.
        /// </summary>
        ViewAzureActiveDirectoryConfiguration,

        /// <summary>
        /// Privilege to update the Azure Active Directory configuration.
        /// </summary>
        UpdateAzureActiveDirectoryConfiguration,



        /// <summary>
        /// Privilege to view authentication cards.
        /// </summary>
        ViewAuthenticationCards,

        /// <summary>
        /// Privilege to add an authentication card.
        /// </summary>
        AddAuthenticationCard,

        /// <summary>
        /// Privilege to remove an authentication card.
        /// </summary>
        RemoveAuthenticationCard,

        /// <summary>
        /// Privilege to update an authentication card.
        /// </summary>
        UpdateAuthenticationCard,


        /// <summary>
        /// Privilege to view assets.
        /// </summary>
        ViewAssets,

        /// <summary>
        /// Privilege to add an asset.
        /// </summary>
        AddAsset,

        /// <summary>
        /// Privilege to remove an asset.
        /// </summary>
        RemoveAsset,

        /// <summary>
        /// Privilege to update an asset.
        /// </summary>
        UpdateAsset,


        /// <summary>
        /// Privilege to view asset groups.
        /// </summary>
        ViewAssetGroups,

        /// <summary>
        /// Privilege to add an asset group.
        /// </summary>
        AddAssetGroup,

        /// <summary>
        /// Privilege to remove an asset group.
        /// </summary>
        RemoveAssetGroup,

        /// <summary>
        /// Privilege to update an asset group.
        /// </summary>
        UpdateAssetGroup,


        /// <summary>
        /// Privilege to view asset access rights.
        /// </summary>
        ViewAssetAccessRights,

        /// <summary>
        /// Privilege to add an asset access right.
        /// </summary>
        AddAssetAccessRight,

        /// <summary>
        /// Privilege to remove an asset access right.
        /// </summary>
        RemoveAssetAccessRight,

        /// <summary>
        /// Privilege to update an asset access right.
        /// </summary>
        UpdateAssetAccessRight,


        /// <summary>
        /// Privilege to view the list of previous asset access attempts on the access control units.
        /// </summary>
        ViewAssetLog,


        /// <summary>
        /// Privilege to view the list of previous key bundle access attempts on the access control units.
        /// </summary>
        ViewAccessControlUnitKeyHistory
    }
}
