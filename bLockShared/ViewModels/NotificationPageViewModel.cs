using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class NotificationPageViewModel : BaseViewModel
    {
        public NotificationPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
