using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// One lock the user may open: the lock and its access control unit, from the access data.
    /// </summary>
    public record AccessibleLock(AccessControlUnitAccessDto Unit, AccessControlUnitAccessDto.LockDto Lock)
    {
        public string SystemId => Convert.ToHexString(Unit.SystemId ?? Array.Empty<byte>());
    }

    /// <summary>
    /// The locks the signed-in user may open (the kept access data); a tap shows one lock's details.
    /// </summary>
    public partial class OwnAccessibleLocksListPageViewModel : BaseViewModel
    {
        private readonly OwnAccessibleLocksDetailsPageViewModel detailsViewModel;

        [ObservableProperty] private IReadOnlyList<AccessibleLock> locks = new List<AccessibleLock>();

        public OwnAccessibleLocksListPageViewModel(BaseServices baseServices, OwnAccessibleLocksDetailsPageViewModel detailsViewModel) : base(baseServices)
        {
            this.detailsViewModel = detailsViewModel;
        }

        [RelayCommand]
        private void Appearing() =>
            Locks = BaseServices.SynchronizationService.AccessData.SelectMany(unit => unit.Locks.Select(l => new AccessibleLock(unit, l))).ToList();

        [RelayCommand]
        private Task ShowDetails(AccessibleLock? accessibleLock)
        {
            if (accessibleLock == null)
            {
                return Task.CompletedTask;
            }

            detailsViewModel.AccessibleLock = accessibleLock;
            return Shell.Current.GoToAsync("OwnAccessibleLocksDetailsPage");
        }
    }
}
