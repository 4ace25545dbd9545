using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class OwnAccessLogsPageViewModel : BaseViewModel
    {
        public OwnAccessLogsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
