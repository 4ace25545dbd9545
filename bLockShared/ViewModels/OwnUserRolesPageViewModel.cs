using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class OwnUserRolesPageViewModel : BaseViewModel
    {
        public OwnUserRolesPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
