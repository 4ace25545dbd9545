// Stand-in for the Plugin.Fingerprint package (not served by NuGet here): the phone's fingerprint reader.
namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        private static Func<object>? activityResolver;

        public static void SetCurrentActivityResolver(Func<object> resolver) => activityResolver = resolver;
    }
}
