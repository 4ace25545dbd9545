/*
 * Builds the page from its XAML, then makes the injected view model its binding context.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class AccountPage : ContentPage
{
    public AccountPage(AccountPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
