using Microsoft.Maui.Controls;
using bLockShared.Views;
using bLockShared.Services;

namespace bLockPro_TELLENOR
{
    public partial class AppShell : Shell, IAppShellBase
    {
        /// <summary>
        /// InitializeComponent must run first so the named tabs exist; routes registered here are
        /// pushed as pages over the tab bar.
        /// </summary>
        public AppShell()
        {
            InitializeComponent();

            // Register routes for overlay navigation
            Routing.RegisterRoute("SettingsPage", typeof(bLockShared.Views.SettingsPage));
            Routing.RegisterRoute("DeviceSettingsPage", typeof(bLockShared.Views.DeviceSettingsPage));
            Routing.RegisterRoute("NearbyLocksPage", typeof(bLockShared.Views.NearbyLocksPage));
            Routing.RegisterRoute("LockAccessPage", typeof(bLockShared.Views.LockAccessPage));
            Routing.RegisterRoute("OwnUserGroupsPage", typeof(bLockShared.Views.OwnUserGroupsPage));
            Routing.RegisterRoute("OwnUserRolesPage", typeof(bLockShared.Views.OwnUserRolesPage));
            Routing.RegisterRoute("OwnAccessLogsPage", typeof(bLockShared.Views.OwnAccessLogsPage));
            Routing.RegisterRoute("OwnAccessibleLocksListPage", typeof(bLockShared.Views.OwnAccessibleLocksListPage));
            Routing.RegisterRoute("OwnAccessibleLocksDetailsPage", typeof(bLockShared.Views.OwnAccessibleLocksDetailsPage));
            Routing.RegisterRoute("PrivacyPolicyGalnerelEN", typeof(bLockShared.Views.PrivacyPolicyGalnerelEN));
        }

        /// <summary>
        /// Called after the mode may have changed; shows the quick tab, and the notifications tab
        /// only while the backend can be reached.
        /// </summary>
        public void UpdateTabs()
        {
            try
            {
                // The quick tab starts hidden in the XAML and is revealed here on every call.
                TabQuick.IsVisible = true;

                // Any failure resolving services or touching tabs is swallowed by the catch below,
                // leaving tab visibility as it was.
                var syncService = ServiceHelper.GetService<ISynchronizationService>();

                // Update notification tab visibility (requires backend access, hide in local mode)
                TabNotifications.IsVisible = !syncService.LegacyMode && !syncService.OfflineModus;

                var settingsService = ServiceHelper.GetService<ISettingsService>();
            }
            catch
            {
                // UI update failed, ignore
            }
        }
    }
}
