using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class DeviceSettingsPageViewModel : BaseViewModel
    {
        public DeviceSettingsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
