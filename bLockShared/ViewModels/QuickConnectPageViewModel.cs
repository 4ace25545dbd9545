/*
 * Scans for locks when the page appears or is pulled to refresh and disconnects when it leaves.
 * Open sends a tapped lock to the communication service and turns any failure reason into a
 * localized message. The lock page and device settings page view models read SelectedLock and the
 * communication service from this view model.
 */
using bLockShared.Localization;
using bLockShared.Models;
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The quick tab: the locks in range, opened with a tap.
    /// </summary>
    public partial class QuickConnectPageViewModel : BaseViewModel
    {
        [ObservableProperty] private bool isRefreshing;
        [ObservableProperty] private bool isBusyQuick;
        [ObservableProperty] private bool isBusyLegacy;

        /// <summary>The lock whose details are shown (LockAccessPage, DeviceSettingsPage).</summary>
        [ObservableProperty] private BleBelviDor? selectedLock;

        /// <summary>Why the last lock did not open.</summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ErrorMessageVisible))]
        private string errorMessage = "";

        /// <summary>
        /// Replaced on each Open, so CancelConnection stops only the latest opening.
        /// </summary>
        private CancellationTokenSource? connecting;

        public QuickConnectPageViewModel(BaseServices baseServices, IBleCommunicationService bleCommunicationService) : base(baseServices)
        {
            BleCommunicationService = bleCommunicationService;
        }

        public IBleCommunicationService BleCommunicationService { get; }

        public bool ErrorMessageVisible => !string.IsNullOrEmpty(ErrorMessage);

        [RelayCommand]
        private Task Appearing() => BleCommunicationService.ScanAsync();

        [RelayCommand]
        private Task Disappearing() => BleCommunicationService.DisconnectAsync();

        [RelayCommand]
        private async Task Refresh()
        {
            try
            {
                await BleCommunicationService.ScanAsync();
            }
            finally
            {
                // The refresh indicator is turned off even when the scan throws.
                IsRefreshing = false;
            }
        }

        [RelayCommand]
        private async Task Open(BleBelviDor? bleLock)
        {
            if (bleLock == null)
            {
                return;
            }

            // Legacy mode sets IsBusyLegacy and any other mode sets IsBusyQuick; the finally block
            // clears both however the opening ends.
            var legacy = BaseServices.SynchronizationService.LegacyMode;
            IsBusyQuick = !legacy;
            IsBusyLegacy = legacy;
            ErrorMessage = "";
            connecting = new CancellationTokenSource();
            try
            {
                var reason = await BleCommunicationService.OpenAsync(bleLock, connecting.Token);
                // A null reason means the lock opened; any other reason is a resource key looked
                // up for the message.
                ErrorMessage = reason == null ? "" : AppResources.Get(reason);
            }
            finally
            {
                IsBusyQuick = IsBusyLegacy = false;
            }
        }

        [RelayCommand]
        private Task CancelConnection()
        {
            // Cancels the token passed to OpenAsync, then disconnects; if no opening has started
            // yet, only the disconnect runs.
            connecting?.Cancel();
            return BleCommunicationService.DisconnectAsync();
        }

        [RelayCommand]
        private async Task ShowDetails(BleBelviDor? bleLock)
        {
            if (bleLock == null)
            {
                return;
            }

            SelectedLock = bleLock;
            ErrorMessage = "";
            await Shell.Current.GoToAsync("LockAccessPage");
        }
    }
}
