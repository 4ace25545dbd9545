/*
 * Starts a scan through the communication service each time the page appears, and exposes that
 * service as a property.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The locks in range.
    /// </summary>
    public partial class NearbyLocksPageViewModel : BaseViewModel
    {
        public NearbyLocksPageViewModel(BaseServices baseServices, IBleCommunicationService bleCommunicationService) : base(baseServices)
        {
            BleCommunicationService = bleCommunicationService;
        }

        public IBleCommunicationService BleCommunicationService { get; }

        [RelayCommand]
        private Task Appearing() => BleCommunicationService.ScanAsync();
    }
}
