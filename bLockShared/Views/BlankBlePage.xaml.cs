/*
 * Loads the page's XAML and binds the page to the view model it receives.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class BlankBlePage : ContentPage
{
    public BlankBlePage(BlankBlePageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
