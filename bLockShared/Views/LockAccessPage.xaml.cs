/*
 * Loads the page's markup, then sets the given view model as the context its bindings use.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class LockAccessPage : ContentPage
{
    public LockAccessPage(LockAccessPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
