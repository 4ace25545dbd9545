/*
 * A page view model with nothing beyond the shared services and busy flag.
 */
using bLockShared.Services;

namespace bLockShared.ViewModels
{
    public partial class BlankBlePageViewModel : BaseViewModel
    {
        public BlankBlePageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
