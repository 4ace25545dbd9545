using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// One lock the user may open, chosen on the list page.
    /// </summary>
    public partial class OwnAccessibleLocksDetailsPageViewModel : BaseViewModel
    {
        [ObservableProperty] private AccessibleLock? accessibleLock;

        public OwnAccessibleLocksDetailsPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }
    }
}
