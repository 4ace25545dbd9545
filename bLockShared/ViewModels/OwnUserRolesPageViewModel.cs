/*
 * Shows the organisation roles of the signed-in user held by the synchronization service, read
 * again each time the page appears.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The signed-in user's organisation roles.
    /// </summary>
    public partial class OwnUserRolesPageViewModel : BaseViewModel
    {
        [ObservableProperty] private IReadOnlyList<MeDto.OrganisationRoleDto> organisationRoles = new List<MeDto.OrganisationRoleDto>();

        public OwnUserRolesPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        /// <summary>
        /// When signed out an empty list is shown rather than null, so the binding always gets a
        /// list.
        /// </summary>
        [RelayCommand]
        private void Appearing() => OrganisationRoles = BaseServices.SynchronizationService.CurrentUser?.Me.OrganisationRoles ?? new List<MeDto.OrganisationRoleDto>();
    }
}
