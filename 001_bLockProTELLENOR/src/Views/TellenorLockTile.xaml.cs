using bLockShared.ViewModels;

namespace bLockPro_TELLENOR.Views;

public partial class TellenorLockTile : ContentView
{
    public TellenorLockTile(QuickConnectPageViewModel vm) : base()
    {
        // The view model is the binding context only until the collection view gives the tile its
        // lock: the XAML bindings resolve against that lock, and the tap finds OpenCommand through
        // the page's view model (RelativeSource AncestorType).
        this.BindingContext = vm;
        InitializeComponent();
    }
}
