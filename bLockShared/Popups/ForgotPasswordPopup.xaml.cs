/*
 * Code-behind of the forgot-password page: builds its XAML and binds the injected view model.
 */
namespace bLockShared.Popups;

public partial class ForgotPasswordPopup : ContentPage
{
    public ForgotPasswordPopup(ForgotPasswordPopupViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
