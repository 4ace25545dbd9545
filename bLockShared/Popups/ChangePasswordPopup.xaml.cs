/*
 * Code-behind of the change-password page: builds its XAML and binds the injected view model.
 */
namespace bLockShared.Popups;

public partial class ChangePasswordPopup : ContentPage
{
    public ChangePasswordPopup(ChangePasswordPopupViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
