using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class OwnUserGroupsPageViewModel : BaseViewModel
    {
        public OwnUserGroupsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
