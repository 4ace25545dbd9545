/*
 * Shows the module information of the lock selected on the quick tab, fetched through that view
 * model's communication service when the page appears.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GALNEREL.BelviDor.Communication;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The selected lock's module information.
    /// </summary>
    public partial class DeviceSettingsPageViewModel : BaseViewModel
    {
        [ObservableProperty] private GetModuleInfoCommandResponseData? moduleInfo;

        public DeviceSettingsPageViewModel(BaseServices baseServices, QuickConnectPageViewModel quick) : base(baseServices)
        {
            Quick = quick;
        }

        public QuickConnectPageViewModel Quick { get; }

        /// <summary>
        /// With no selected lock the information is cleared rather than fetched.
        /// </summary>
        [RelayCommand]
        private async Task Appearing() =>
            ModuleInfo = Quick.SelectedLock == null ? null : await Quick.BleCommunicationService.GetModuleInfoAsync(Quick.SelectedLock);
    }
}
