using bLockShared.Services;
using bLockShared.ViewModels;

namespace bLockShared.Popups
{
    public partial class ChangePasswordPopupViewModel : BaseViewModel
    {
        public ChangePasswordPopupViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
