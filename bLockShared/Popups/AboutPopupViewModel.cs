using bLockShared.Services;
using bLockShared.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace bLockShared.Popups
{
    /// <summary>
    /// About the app: its name and its maker's, as the app sets them at its start.
    /// </summary>
    public partial class AboutPopupViewModel : BaseViewModel
    {
        public AboutPopupViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        public string AboutAppName => ServiceHelper.AboutAppName;

        public string AboutName => ServiceHelper.AboutName;

        public string AboutAddress => ServiceHelper.AboutAddress;

        public string AboutMail => ServiceHelper.AboutMail;

        public string AboutWebsite => ServiceHelper.AboutWebsite;

        [RelayCommand]
        private Task Close() => Shell.Current.Navigation.PopModalAsync();
    }
}
