/*
 * Shows the groups of the signed-in user held by the synchronization service, read again each time
 * the page appears.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The signed-in user's groups.
    /// </summary>
    public partial class OwnUserGroupsPageViewModel : BaseViewModel
    {
        [ObservableProperty] private IReadOnlyList<MeDto.UserGroupDto> userGroups = new List<MeDto.UserGroupDto>();

        public OwnUserGroupsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        /// <summary>
        /// With no signed-in user the list becomes empty instead of null.
        /// </summary>
        [RelayCommand]
        private void Appearing() => UserGroups = BaseServices.SynchronizationService.CurrentUser?.Me.UserGroups ?? new List<MeDto.UserGroupDto>();
    }
}
