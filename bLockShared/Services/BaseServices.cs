/*
 * Bundles the synchronization, organisation-settings and app-settings services into one
 * constructor argument that view models hand to their base class. Each is exposed read-only,
 * exactly as it was passed in.
 */
namespace bLockShared.Services
{
    /// <summary>
    /// The services a view model needs.
    /// </summary>
    public class BaseServices
    {
        public BaseServices(ISynchronizationService synchronizationService, IApplicationSettings applicationSettings, ISettingsService settingsService)
        {
            SynchronizationService = synchronizationService;
            ApplicationSettings = applicationSettings;
            SettingsService = settingsService;
        }

        public ISynchronizationService SynchronizationService { get; }

        public IApplicationSettings ApplicationSettings { get; }

        public ISettingsService SettingsService { get; }
    }
}
