using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class LockAccessPageViewModel : BaseViewModel
    {
        public LockAccessPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
