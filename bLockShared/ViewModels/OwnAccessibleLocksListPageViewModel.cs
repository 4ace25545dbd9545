using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class OwnAccessibleLocksListPageViewModel : BaseViewModel
    {
        public OwnAccessibleLocksListPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
