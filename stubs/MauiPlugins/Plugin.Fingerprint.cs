// Stand-in for the Plugin.Fingerprint package (not served by NuGet here): the phone's fingerprint reader.
// A device: the reader is unavailable until a test's own call (CrossFingerprint.ReaderAvailable = true) gives
// the phone a reader with an enrolled finger, which then accepts the finger at every prompt.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new FingerprintReader();

        /// <summary>Not in the package: whether the phone has a reader with an enrolled finger (a test sets it).</summary>
        public static bool ReaderAvailable { get; set; }

        /// <summary>The prompt would show over this activity; with no screen, no prompt is shown.</summary>
        public static void SetCurrentActivityResolver(Func<object> resolver)
        {
        }

        private sealed class FingerprintReader : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(ReaderAvailable);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default) =>
                Task.FromResult(ReaderAvailable
                    ? new FingerprintAuthenticationResult { Authenticated = true }
                    : new FingerprintAuthenticationResult { ErrorMessage = "No fingerprint reader is available." });
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; init; }

        public string? ErrorMessage { get; init; }
    }
}
