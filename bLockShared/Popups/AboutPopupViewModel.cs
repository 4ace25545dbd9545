using bLockShared.Services;
using bLockShared.ViewModels;

namespace bLockShared.Popups
{
    public partial class AboutPopupViewModel : BaseViewModel
    {
        public AboutPopupViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
