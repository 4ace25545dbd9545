using bLockShared.Services;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// One lock: its state and an open button.
    /// </summary>
    public partial class LockAccessPageViewModel : BaseViewModel
    {
        public LockAccessPageViewModel(BaseServices baseServices, QuickConnectPageViewModel quick) : base(baseServices)
        {
            Quick = quick;
        }

        /// <summary>The quick tab's view model: the selected lock, opening it, and why it didn't open.</summary>
        public QuickConnectPageViewModel Quick { get; }

        [RelayCommand]
        private Task DeviceSettings() => Shell.Current.GoToAsync("DeviceSettingsPage");
    }
}
