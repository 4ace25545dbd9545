/*
 * Code-behind of the about page: builds its XAML and binds the injected view model.
 */
namespace bLockShared.Popups;

public partial class AboutPopup : ContentPage
{
    public AboutPopup(AboutPopupViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
