using bLockShared.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using DraneTra.ClientLibrary.API.v1;
using Newtonsoft.Json;
using System.ComponentModel;

namespace bLockShared.Services
{
    public interface ISynchronizationService : INotifyPropertyChanged
    {
        /// <summary>The signed-in user, null when signed out.</summary>
        UserData? CurrentUser { get; }

        /// <summary>The locks the user may open, per access control unit, with their commands.</summary>
        IReadOnlyList<AccessControlUnitAccessDto> AccessData { get; }

        /// <summary>The app runs from the data kept for the organisation: its server can't be reached.</summary>
        bool OfflineModus { get; }

        /// <summary>The last synchronization with the server failed.</summary>
        bool SyncLost { get; }

        /// <summary>The app runs without a server of its own.</summary>
        bool LegacyMode { get; }

        /// <summary>
        /// Loads the signed-in user, their organisation and access data from the server; with
        /// ServiceHelper.UseOfflineMode the user and access data are kept in the organisation's folder.
        /// </summary>
        Task<bool> SynchronizeAsync(OrganisationData organisation);

        /// <summary>Runs from the user and access data kept for the organisation; false when none is kept.</summary>
        bool LoadKeptData(OrganisationData organisation);

        /// <summary>Forgets the signed-in user (sign out); the kept data stays.</summary>
        void Clear();
    }

    public partial class SynchronizationService : ObservableObject, ISynchronizationService
    {
        private const string UserFile = "User.json";
        private const string AccessDataFile = "AccessData.json";

        private readonly IMeApi meApi;
        private readonly ILockAccessApi lockAccessApi;
        private readonly IOrganisationsApi organisationsApi;
        private readonly IApplicationSettings applicationSettings;

        [ObservableProperty] private UserData? currentUser;
        [ObservableProperty] private IReadOnlyList<AccessControlUnitAccessDto> accessData = new List<AccessControlUnitAccessDto>();
        [ObservableProperty] private bool offlineModus;
        [ObservableProperty] private bool syncLost;
        [ObservableProperty] private bool legacyMode;

        public SynchronizationService(IMeApi meApi, ILockAccessApi lockAccessApi, IOrganisationsApi organisationsApi, IApplicationSettings applicationSettings)
        {
            this.meApi = meApi;
            this.lockAccessApi = lockAccessApi;
            this.organisationsApi = organisationsApi;
            this.applicationSettings = applicationSettings;
        }

        public async Task<bool> SynchronizeAsync(OrganisationData organisation)
        {
            var me = await meApi.GetMeAsync(organisation.Guid);
            var access = me.Succeeded ? await lockAccessApi.RequestOfflineAccessDataAsync() : null;
            if (!me.Succeeded || !access!.Succeeded)
            {
                SyncLost = true;
                return false;
            }

            CurrentUser = new UserData(me.Data);
            AccessData = access.Data;
            OfflineModus = false;
            SyncLost = false;

            if (ServiceHelper.UseOfflineMode)
            {
                Keep(organisation, UserFile, me.Data);
                Keep(organisation, AccessDataFile, access.Data);
            }

            var organisationDto = await organisationsApi.GetOrganisationAsync(organisation.Guid);
            if (organisationDto.Succeeded)
            {
                applicationSettings.UpdateOrganisationFromServer(organisationDto.Data);
            }

            return true;
        }

        public bool LoadKeptData(OrganisationData organisation)
        {
            try
            {
                var me = JsonConvert.DeserializeObject<MeDto>(File.ReadAllText(KeptFile(organisation, UserFile)));
                var access = JsonConvert.DeserializeObject<List<AccessControlUnitAccessDto>>(File.ReadAllText(KeptFile(organisation, AccessDataFile)));
                if (me == null || access == null)
                {
                    return false;
                }

                CurrentUser = new UserData(me);
                AccessData = access;
                OfflineModus = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            CurrentUser = null;
            AccessData = new List<AccessControlUnitAccessDto>();
            OfflineModus = false;
            SyncLost = false;
        }

        private static string KeptFile(OrganisationData organisation, string name) => Path.Combine(AppFolder.OrganisationPath(organisation.LocalIdentifier), name);

        private static void Keep(OrganisationData organisation, string name, object data)
        {
            Directory.CreateDirectory(AppFolder.OrganisationPath(organisation.LocalIdentifier));
            File.WriteAllText(KeptFile(organisation, name), JsonConvert.SerializeObject(data));
        }
    }
}
