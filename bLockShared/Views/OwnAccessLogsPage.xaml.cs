/*
 * Builds the page from XAML and binds it to the access logs view model passed in.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class OwnAccessLogsPage : ContentPage
{
    public OwnAccessLogsPage(OwnAccessLogsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
