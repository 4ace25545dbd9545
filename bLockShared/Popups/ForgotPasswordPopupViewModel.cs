using bLockShared.Services;
using bLockShared.ViewModels;

namespace bLockShared.Popups
{
    public partial class ForgotPasswordPopupViewModel : BaseViewModel
    {
        public ForgotPasswordPopupViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
