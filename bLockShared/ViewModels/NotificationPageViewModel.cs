/*
 * Fetches the first page of up to 50 of the signed-in user's notifications for the current
 * organisation each time the page appears, replacing the list, with IsBusy set while the request
 * runs.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The notifications shown to the signed-in user (the first page of them).
    /// </summary>
    public partial class NotificationPageViewModel : BaseViewModel
    {
        private const int PageSize = 50;

        private readonly IMeApi meApi;
        private readonly IAuthenticationService authenticationService;

        [ObservableProperty] private IEnumerable<PagedNotificationDto> notifications = new List<PagedNotificationDto>();

        public NotificationPageViewModel(BaseServices baseServices, IMeApi meApi, IAuthenticationService authenticationService) : base(baseServices)
        {
            this.meApi = meApi;
            this.authenticationService = authenticationService;
        }

        [RelayCommand]
        private async Task Appearing()
        {
            // The list is emptied first, so with no organisation or a failed request the page
            // shows nothing rather than the earlier list.
            Notifications = new List<PagedNotificationDto>();
            if (authenticationService.Organisation == null)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // Page index 0 with PageSize asks for the first page only; later pages are never
                // requested here.
                var result = await meApi.GetMyNotificationsAsync(authenticationService.Organisation.Guid, 0, PageSize, new MyNotificationsRequestOptions(), null!, Array.Empty<OrderByParameter>());
                if (result.Succeeded)
                {
                    Notifications = result.Data.Content;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
