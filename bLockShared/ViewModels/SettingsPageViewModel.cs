using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class SettingsPageViewModel : BaseViewModel
    {
        public SettingsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
