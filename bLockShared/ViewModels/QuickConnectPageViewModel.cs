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

        public QuickConnectPageViewModel(BaseServices baseServices, IBleCommunicationService bleCommunicationService) : base(baseServices)
        {
            BleCommunicationService = bleCommunicationService;
        }

        public IBleCommunicationService BleCommunicationService { get; }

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
                IsRefreshing = false;
            }
        }

        [RelayCommand]
        private Task Open(BleBelviDor? bleLock) => Task.CompletedTask;

        [RelayCommand]
        private Task CancelConnection() => BleCommunicationService.DisconnectAsync();

        [RelayCommand]
        private Task ShowDetails(BleBelviDor? bleLock) => Task.CompletedTask;
    }
}
