namespace bLockShared.Services
{
    /// <summary>
    /// The app's shell: shows the tabs that the signed-in user's mode allows.
    /// </summary>
    public interface IAppShellBase
    {
        void UpdateTabs();
    }
}
