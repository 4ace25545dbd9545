using bLockPro_TELLENOR.ViewModels;

namespace bLockPro_TELLENOR.Views;

public partial class TellenorQuickConnectPage : ContentPage
{
    public TellenorQuickConnectPage(TellenorQuickConnectPageViewModel vm) : base()
    {
        // Binding context is set first so XAML bindings resolve against the view model.
        this.BindingContext = vm;
        InitializeComponent();
    }
}
