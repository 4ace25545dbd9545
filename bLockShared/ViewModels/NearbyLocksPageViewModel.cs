using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class NearbyLocksPageViewModel : BaseViewModel
    {
        public NearbyLocksPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
