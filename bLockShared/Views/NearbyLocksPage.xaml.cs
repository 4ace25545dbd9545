/*
 * Builds the page from XAML and makes the injected view model the source of its bindings.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class NearbyLocksPage : ContentPage
{
    public NearbyLocksPage(NearbyLocksPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
