/*
 * Keeps the list of organisations the app can connect to, saves it as indented JSON in a settings
 * file, and gives each organisation a data folder named by a random local identifier. The
 * constructor picks the storage directory for the platform. If that throws, InitFailure is true,
 * and loading and folder creation return early. Organisations join the list from the settings
 * file, a zip-packed invitation file, a JSON QR code payload, or a built-in default that is added
 * only when the list is empty. Every listed organisation is hooked to a handler that rewrites the
 * whole file on any property change.
 */
using bLockShared.Models;
using bLockShared.Services;
using bLockShared.Tools;
using CommunityToolkit.Mvvm.ComponentModel;
using DraneTra.ClientLibrary.API.v1;
using DraneTra.ClientLibrary;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Compression;

namespace bLockPro_TELLENOR.Services
{
    public class TellenorApplicationSettings : ObservableObject, IApplicationSettings
    {
        /// <summary>
        /// Null only when the constructor failed. InitFailure is then true, and SaveSettings, which
        /// does not check InitFailure, fails inside its own try and writes nothing.
        /// </summary>
        private readonly string _settingsFilePath = null!;
        private readonly DirectoryInfo _settingsDirectory = null!;
        private readonly DirectoryInfo _organisationDataDirectory = null!;

        public ObservableCollection<OrganisationData> Organisations { get; } = new ObservableCollection<OrganisationData>();

        /// <summary>
        /// Set in LoadSettings' finally block, so it becomes true even when loading failed.
        /// TryImportInvitationFile loads on demand while it is false. It has no JsonIgnore, so it
        /// is also written to the settings file.
        /// </summary>
        public bool OrganisationsLoaded { private set; get; }

        [JsonIgnore]
        public bool InitFailure { get; }

        public TellenorApplicationSettings()
        {
            try
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    // On Android the settings go in the user profile folder, and on every other
                    // platform in the documents folder, whose location LoadSettings relies on when
                    // rebasing iOS logo paths.
                    _settingsDirectory = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                }
                else
                {
                    _settingsDirectory = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
                }
                _settingsFilePath = Path.Combine(_settingsDirectory.FullName, "UserSettings.json");

                _organisationDataDirectory = new DirectoryInfo(Path.Combine(_settingsDirectory.FullName, "OrganisationData"));

                InitFailure = false;
            }
            catch
            {
                // Any failure while resolving folders leaves all three paths null and sets
                // InitFailure, so later calls can return early instead of using them.
                _settingsDirectory = null!;
                _settingsFilePath = null!;
                _organisationDataDirectory = null!;
                InitFailure = true;
            }
        }

        public void LoadSettings()
        {
            try
            {
                if (InitFailure)
                {
                    return;
                }

                // A first run writes a file holding the current, empty list, and
                // AddDeploymentOrganisation below then adds the default and saves again.
                if (!File.Exists(_settingsFilePath))//Settings file does not exist
                {
                    SaveSettings();//save default settings (has no organisations)
                }
                else
                {
                    // The file was written from this whole object, but it is read back through the
                    // ApplicationSettings type, and only its Organisations list is used here.
                    ApplicationSettings? loadedSettings = JsonConvert.DeserializeObject<ApplicationSettings>(File.ReadAllText(_settingsFilePath));

                    // Clearing first means a repeated LoadSettings replaces the list rather than
                    // appending duplicates.
                    Organisations.Clear();

                    // A null or empty JSON document makes loadedSettings null; the throw is
                    // caught below, which then adds the deployment organisation.
                    foreach (OrganisationData organisation in loadedSettings!.Organisations)
                    {
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            try
                            {
                                // Stored logo paths are absolute and include the documents folder,
                                // while the bundled default logo name is left as is. Example: a
                                // path ending in "Documents/OrganisationData/abc/logo.png" loses
                                // everything up to and including "Documents" (9 characters, hence
                                // index + 9), and "/OrganisationData/abc/logo.png" is appended to
                                // the current settings directory. Any error leaves that path
                                // unchanged.
                                if (!organisation.LogoMainPath.Equals("logo_main.png"))
                                {
                                    string newPath = _settingsDirectory.FullName;

                                    int index = organisation.LogoMainPath.IndexOf("Documents");
                                    var cleanPath = organisation.LogoMainPath.Remove(0, index + 9);
                                    newPath += cleanPath;

                                    organisation.LogoMainPath = newPath;
                                }
                            }
                            catch { }
                        }
                        Organisations.Add(organisation);
                    }

                    // Only the first organisation marked favourite keeps the mark and later ones
                    // are cleared, so the flags [false, true, true] end as [false, true, false].
                    bool IsFavoriteFound = false;

                    for (int i = 0; i < Organisations.Count; i++)
                    {
                        // Subscribing here makes any later property change of a loaded
                        // organisation rewrite the settings file.
                        Organisations[i].PropertyChanged += Organisation_PropertyChanged;

                        if (IsFavoriteFound == false)
                        {
                            IsFavoriteFound = Organisations[i].IsFavorite;
                        }
                        else
                        {
                            Organisations[i].IsFavorite = false;
                        }
                    }
                }
                // Runs on both the new-file and loaded paths, but adds the default only when the
                // list ended up empty.
                AddDeploymentOrganisation();
            }
            catch (Exception)
            {
                // Unreadable or malformed settings fall back to the default organisation, provided
                // nothing was added to the list before the failure.
                AddDeploymentOrganisation();
            }
            finally { OrganisationsLoaded = true; }
        }

        private void AddDeploymentOrganisation()
        {
            // Does nothing while any organisation exists, so the default never duplicates or
            // displaces imported ones.
            if (Organisations.Count == 0)
            {
                //Create TELLENOR Deployment organisation
                try
                {
                    var orga1 = new OrganisationData("TELLENOR Deployment", new Guid("82E07A90-9E87-4B18-6019-08DC435CCCD5"), "TELLENOR Deployment", "https://tellenor-smartaccess.example/api", "1.0", "https://tellenor-smartaccess.example/hubs",
                       "#6A93C8", "#5080BF", "#316BB5", "#2B5C9A", "#254F83", "logo_main.png", "Example Fittings GmbH & Co. KG", "Musterstraße 1\r\n12345 Musterstadt\r\nDeutschland", "info@tellenor.example", "https://www.tellenor.example");

                    Organisations.Add(orga1);
                    orga1.PropertyChanged += Organisation_PropertyChanged;

                    // Saves at once so the default is in the file on the next start even if
                    // nothing else changes.
                    SaveSettings();

                    Preferences.Set("demoOrga", false);
                }
                catch
                {
                    // ignored
                }
            }
        }

        public void SaveSettings()
        {
            try
            {
                // Nulls are written out so every property appears in the file, and indentation
                // keeps it readable.
                var serializer = new JsonSerializer()
                {
                    NullValueHandling = NullValueHandling.Include,
                    Formatting = Formatting.Indented
                };

                // The writer creates or truncates the file, so each save replaces the whole
                // content with the current object, the Organisations list included. All errors are
                // swallowed, including the null path left by a failed constructor.
                using var streamWriter = new StreamWriter(_settingsFilePath);
                using JsonWriter jsonWriter = new JsonTextWriter(streamWriter);
                serializer.Serialize(jsonWriter, this);
            }
            catch { }
        }

        public void UpdateOrganisationFromServer(OrganisationDto organisation)
        {
            try
            {
                // Matches on Guid alone, unlike the imports, which also require the same ApiUrl,
                // and updates only the first match.
                var currentOrga = Organisations.FirstOrDefault(x => x.Guid == organisation.Guid);

                if (currentOrga != null)
                {
                    // Name comes from the DTO's Name and OrganisationName from its
                    // OrganisationFullName, while API addresses and colours are left untouched.
                    currentOrga.Name = organisation.Name;
                    currentOrga.OrganisationName = organisation.OrganisationFullName;

                    currentOrga.OrganisationAddress = organisation.OrganisationAddress;
                    currentOrga.OrganisationEmail = organisation.OrganisationEmail;
                    currentOrga.OrganisationWebsite = organisation.OrganisationWebsite;

                    // Saved only when a match was found, so an unknown organisation is silently
                    // ignored.
                    SaveSettings();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks only the three connection strings. Guid and the name fields are not checked, so
        /// an invite with empty names still passes.
        /// </summary>
        private static bool IsValidOrganisationInviteData(OrganisationInviteData data)
        {
            if (data == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(data.ApiUrl))
            {
                return false;
            }

            if (string.IsNullOrEmpty(data.ApiRev))
            {
                return false;
            }

            if (string.IsNullOrEmpty(data.HubsUrl))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Imports each path on its own, so one bad file does not stop the rest, and successfull +
        /// failed equals files.Length when it returns.
        /// </summary>
        public void TryImportInvitationFiles(string[] files, out int successfull, out int failed)
        {
            successfull = 0;
            failed = 0;

            foreach (var file in files)
            {
                if (TryImportInvitationFile(file))
                {
                    successfull += 1;
                }
                else
                {
                    failed += 1;
                }
            }
        }

        public bool TryImportInvitationFile(string filePath)
        {
            // Loading first lets a re-import find and replace the existing entry instead of adding
            // a duplicate.
            if (!OrganisationsLoaded)
            {
                LoadSettings();
            }

            // Fails without touching anything when the constructor failed or the organisation data
            // folder cannot be created.
            if (!CreateOrExistsOrganisationDirectory())
            {
                return false;
            }

            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                OrganisationInviteData data;

                using (var memStream = new MemoryStream())
                {
                    var bytes = File.ReadAllBytes(filePath);

                    var obfuscator = new DataObfuscator();

                    // The raw file bytes are converted by a static helper, and the result is read
                    // as a zip archive held in memory.
                    bytes = DataObfuscator.Deobfuscate(bytes);

                    memStream.Write(bytes, 0, bytes.Length);

                    ZipArchive archive = new ZipArchive(memStream);
                    // The invite must contain an entry whose full name is exactly "data.json" at
                    // the archive root. A nested path or a case difference fails the import.
                    var dataFile = archive.Entries.FirstOrDefault(x => x.FullName == "data.json");

                    if (dataFile == null)
                    {
                        return false;
                    }

                    var serializer = new JsonSerializer();
                    using var sr = new StreamReader(dataFile.Open());
                    using JsonTextReader reader = new JsonTextReader(sr);
                    data = serializer.Deserialize<OrganisationInviteData>(reader);

                    if (data == null)
                    {
                        return false;
                    }
                    if (!IsValidOrganisationInviteData(data))
                    {
                        return false;
                    }

                    // An organisation counts as the same only if both Guid and ApiUrl match, so
                    // the same Guid on another server becomes a second entry.
                    var existingOrga = Organisations.FirstOrDefault(x => x.Guid == data.Guid && x.ApiUrl == data.ApiUrl);
                    var wasFavorite = existingOrga?.IsFavorite == true;

                    // The existing entry is replaced rather than updated. Its handler is detached
                    // so later changes to the dropped object no longer rewrite the settings, and
                    // its data folder is deleted.
                    if (existingOrga != null)
                    {
                        existingOrga.PropertyChanged -= Organisation_PropertyChanged;

                        IOTools.DeleteFolder(Path.Combine(_organisationDataDirectory.FullName, existingOrga.LocalIdentifier));

                        Organisations.Remove(existingOrga);
                    }

                    string? localDir = null;
                    string? localGuid = null;
                    // A random identifier is drawn until no folder of that name exists, so a new
                    // entry never reuses an old folder. The identifier is also the folder name
                    // used later when deleting.
                    do
                    {
                        localGuid = System.Guid.NewGuid().ToString();
                        localDir = Path.Combine(_organisationDataDirectory.FullName, localGuid);
                    } while (Directory.Exists(localDir));
                    Directory.CreateDirectory(localDir);

                    // Colours and logo are the built-in defaults, and only connection and contact
                    // fields come from the invite. The favourite mark of a replaced entry is
                    // carried over.
                    var newOrga = new OrganisationData(
                        localIdentifier: localGuid,
                        organisationGuid: data.Guid,
                        organisationName: data.Name,
                        apiUrl: data.ApiUrl,
                        apiRev: data.ApiRev,
                        hubsUrl: data.HubsUrl,
                        tintHex: "#6A93C8",
                        primary1Hex: "#5080BF",
                        primary2Hex: "#316BB5",
                        contrast1Hex: "#2B5C9A",
                        contrast2Hex: "#254F83",
                        logoMainPath: "logo_main.png",
                        organisationFullName: data.OrganisationName,
                        organisationAddress: data.OrganisationAddress,
                        organisationEmail: data.OrganisationEmail,
                        organisationWebsite: data.OrganisationWebsite) { IsFavorite = wasFavorite };

                    Organisations.Add(newOrga);
                    newOrga.PropertyChanged += Organisation_PropertyChanged;
                    // Subscribing before saving keeps later edits persisted, and this save writes
                    // the list with the new entry.
                    SaveSettings();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool TryToImportQrCode(string code)
        {
            try
            {
                // Same flow as the file import, but the code text is parsed as JSON directly.
                // Settings must already be loaded for an existing entry to be detected. With a
                // failed constructor the data folder is null, building its path throws, and the
                // method returns false.
                OrganisationInviteData? data = JsonConvert.DeserializeObject<OrganisationInviteData>(code);
                if (data == null)
                {
                    return false;
                }
                if (!IsValidOrganisationInviteData(data))
                {
                    return false;
                }

                var existingOrga = Organisations.FirstOrDefault(x => x.Guid == data.Guid && x.ApiUrl == data.ApiUrl);
                var wasFavorite = existingOrga?.IsFavorite == true;

                if (existingOrga != null)
                {
                    existingOrga.PropertyChanged -= Organisation_PropertyChanged;

                    IOTools.DeleteFolder(Path.Combine(_organisationDataDirectory.FullName, existingOrga.LocalIdentifier));

                    Organisations.Remove(existingOrga);
                }

                string? localDir = null;
                string? localGuid = null;
                do
                {
                    localGuid = System.Guid.NewGuid().ToString();
                    localDir = Path.Combine(_organisationDataDirectory.FullName, localGuid);
                } while (Directory.Exists(localDir));
                // CreateDirectory also creates the organisation data folder if it is missing,
                // which this path does not check beforehand.
                Directory.CreateDirectory(localDir);

                var newOrga = new OrganisationData(
                    localIdentifier: localGuid,
                    organisationGuid: data.Guid,
                    organisationName: data.Name,
                    apiUrl: data.ApiUrl,
                    apiRev: data.ApiRev,
                    hubsUrl: data.HubsUrl,
                    tintHex: "#6A93C8",
                    primary1Hex: "#5080BF",
                    primary2Hex: "#316BB5",
                    contrast1Hex: "#2B5C9A",
                    contrast2Hex: "#254F83",
                    logoMainPath: "logo_main.png",
                    organisationFullName: data.OrganisationName,
                    organisationAddress: data.OrganisationAddress,
                    organisationEmail: data.OrganisationEmail,
                    organisationWebsite: data.OrganisationWebsite) { IsFavorite = wasFavorite };

                Organisations.Add(newOrga);
                newOrga.PropertyChanged += Organisation_PropertyChanged;
                SaveSettings();
                return true;
            }
            catch { }
            // Any parsing or file-system error ends here as false.
            return false;
        }

        public bool CreateOrExistsOrganisationDirectory()
        {
            if (InitFailure)
            {
                return false;
            }
            try
            {
                // DirectoryInfo caches Exists, so Refresh is needed to see a folder created or
                // deleted since the object was made.
                _organisationDataDirectory.Refresh();
                if (!_organisationDataDirectory.Exists)
                {
                    Directory.CreateDirectory(_organisationDataDirectory.FullName);
                    _organisationDataDirectory.Refresh();
                    // Reports whether the folder really exists after creation rather than assuming
                    // success.
                    return _organisationDataDirectory.Exists;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Any change to any listed organisation rewrites the whole settings file, so editing
        /// several properties causes one save per change.
        /// </summary>
        private void Organisation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            SaveSettings();
        }

        public void DeleteOrganisation(OrganisationData organisation)
        {
            ArgumentNullException.ThrowIfNull(organisation);

            // An organisation that is not in the list is ignored without touching its folder or
            // the file.
            if (!Organisations.Remove(organisation))
            {
                return;
            }
            organisation.PropertyChanged -= Organisation_PropertyChanged;
            // The data folder is found by the local identifier, not by the server Guid.
            IOTools.DeleteFolder(Path.Combine(_organisationDataDirectory.FullName, organisation.LocalIdentifier));
            SaveSettings();
        }
    }
}
