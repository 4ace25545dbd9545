/*
 * Only builds the page from its XAML; no binding context is set here.
 */
namespace bLockShared.Views;

public partial class PrivacyPolicyGalnerelEN : ContentPage
{
    public PrivacyPolicyGalnerelEN()
    {
        InitializeComponent();
    }
}
