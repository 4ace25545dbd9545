using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class AccountPageViewModel : BaseViewModel
    {
        public AccountPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
