/*
 * Loads the page's markup, then sets the injected view model as its binding context, so the XAML
 * bindings read from it.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class OwnAccessibleLocksDetailsPage : ContentPage
{
    public OwnAccessibleLocksDetailsPage(OwnAccessibleLocksDetailsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
