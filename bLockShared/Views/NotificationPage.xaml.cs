/*
 * Loads the page's XAML, then binds the page to the notification view model it is given.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class NotificationPage : ContentPage
{
    public NotificationPage(NotificationPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
