using bLockShared.ViewModels;

namespace bLockPro_TELLENOR.Views;

public partial class TellenorLockTile : ContentView
{
    public TellenorLockTile(QuickConnectPageViewModel vm) : base()
    {
        // Binding context is set first so XAML bindings resolve against the view model.
        this.BindingContext = vm;
        InitializeComponent();
    }
}
