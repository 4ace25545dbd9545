/*
 * Keeps a growing collection of the signed-in user's lock access log entries. Appearing resets the
 * collection and the page counter, then loads the first page; each further LoadMore appends the
 * next page of 20. HasMore tells whether the server reports pages beyond those loaded.
 */
using bLockShared.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DraneTra.ClientLibrary;
using DraneTra.ClientLibrary.API.v1;
using System.Collections.ObjectModel;

namespace bLockShared.ViewModels
{
    /// <summary>
    /// The signed-in user's lock access history, a page at a time.
    /// </summary>
    public partial class OwnAccessLogsPageViewModel : BaseViewModel
    {
        public const int PageSize = 20;

        private readonly IMeApi meApi;
        private readonly IAuthenticationService authenticationService;
        /// <summary>
        /// Index of the page LoadMore requests next; it advances only after a page is added, so a
        /// failed request asks for the same page again.
        /// </summary>
        private int nextPageIndex;

        [ObservableProperty] private bool hasMore;

        public OwnAccessLogsPageViewModel(BaseServices baseServices, IMeApi meApi, IAuthenticationService authenticationService) : base(baseServices)
        {
            this.meApi = meApi;
            this.authenticationService = authenticationService;
        }

        public ObservableCollection<LockAccessLogDto> Logs { get; } = new();

        [RelayCommand]
        private Task Appearing()
        {
            Logs.Clear();
            nextPageIndex = 0;
            HasMore = false;
            return LoadMoreCommand.ExecuteAsync(null);
        }

        /// <summary>Adds the next page of the history.</summary>
        [RelayCommand]
        private async Task LoadMore()
        {
            if (authenticationService.Organisation == null)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var result = await meApi.GetMyLockAccessLogsAsync(authenticationService.Organisation.Guid, nextPageIndex, PageSize, new MyLockAccessLogRequestOptions(), null!, Array.Empty<OrderByParameter>());
                if (!result.Succeeded)
                {
                    // A failed request hides further loading while keeping the entries already
                    // shown.
                    HasMore = false;
                    return;
                }

                foreach (var log in result.Data.Content)
                {
                    Logs.Add(log);
                }

                nextPageIndex++;
                // Example: with PageCount 3, after the first load nextPageIndex is 1 and HasMore
                // is true; after the third load it is 3 and HasMore turns false.
                HasMore = nextPageIndex < result.Data.PageCount;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
