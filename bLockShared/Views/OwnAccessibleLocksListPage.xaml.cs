/*
 * Builds the page from XAML and binds it to the view model it receives, which feeds its bindings.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class OwnAccessibleLocksListPage : ContentPage
{
    public OwnAccessibleLocksListPage(OwnAccessibleLocksListPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
