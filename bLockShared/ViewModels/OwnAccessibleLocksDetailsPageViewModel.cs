using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class OwnAccessibleLocksDetailsPageViewModel : BaseViewModel
    {
        public OwnAccessibleLocksDetailsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
