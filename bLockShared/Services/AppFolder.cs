namespace bLockShared.Services
{
    /// <summary>
    /// The folder the app keeps its files in, the one TellenorApplicationSettings keeps UserSettings.json in.
    /// </summary>
    public static class AppFolder
    {
        public static string Path => Environment.GetFolderPath(DeviceInfo.Platform == DevicePlatform.Android
            ? Environment.SpecialFolder.UserProfile
            : Environment.SpecialFolder.MyDocuments);

        /// <summary>The organisation's own folder, OrganisationData/&lt;LocalIdentifier&gt;.</summary>
        public static string OrganisationPath(string localIdentifier) => System.IO.Path.Combine(Path, "OrganisationData", localIdentifier);
    }
}
