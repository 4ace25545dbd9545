using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// What every page's view model has: the services and whether it is busy.
    /// </summary>
    public partial class BaseViewModel : ObservableObject
    {
        public BaseViewModel(BaseServices baseServices)
        {
            BaseServices = baseServices;
        }

        public BaseServices BaseServices { get; }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsNotBusy))]
        private bool isBusy;

        public bool IsNotBusy => !IsBusy;
    }
}
