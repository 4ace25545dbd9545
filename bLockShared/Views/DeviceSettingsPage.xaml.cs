/*
 * Builds the page from XAML; bindings then resolve against the device settings view model passed
 * in.
 */
using bLockShared.ViewModels;

namespace bLockShared.Views;

public partial class DeviceSettingsPage : ContentPage
{
    public DeviceSettingsPage(DeviceSettingsPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
