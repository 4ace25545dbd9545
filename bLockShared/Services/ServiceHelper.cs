namespace bLockShared.Services
{
    /// <summary>
    /// The app's static settings, set by the app at its start, and the services of the running app.
    /// </summary>
    public static class ServiceHelper
    {
        public static bool AadEnabled { get; set; }
        public static bool IsManager { get; set; }
        public static string MsalClientId { get; set; } = "";
        public static string MsalAppId { get; set; } = "";
        public static bool UseOfflineMode { get; set; }
        public static bool AppActive { get; set; }
        public static string AboutAppName { get; set; } = "";
        public static string AboutName { get; set; } = "";
        public static string AboutAddress { get; set; } = "";
        public static string AboutMail { get; set; } = "";
        public static string AboutWebsite { get; set; } = "";
        public static bool UseDefaultHandleDescription { get; set; }

        public static T GetService<T>() => IPlatformApplication.Current!.Services.GetService<T>()!;
    }
}
