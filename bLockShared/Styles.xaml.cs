namespace bLockShared;

/// <summary>
/// The app's shared styles, merged into the app's resources after its colours.
/// </summary>
public partial class Styles : ResourceDictionary
{
    public Styles()
    {
        InitializeComponent();
    }
}
