/*
 * Loads the page's XAML and makes the given user groups view model its binding context.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class OwnUserGroupsPage : ContentPage
{
    public OwnUserGroupsPage(OwnUserGroupsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
