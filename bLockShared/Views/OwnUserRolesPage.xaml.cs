/*
 * Builds the page from XAML, then binds the page to the injected user roles view model.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class OwnUserRolesPage : ContentPage
{
    public OwnUserRolesPage(OwnUserRolesPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
