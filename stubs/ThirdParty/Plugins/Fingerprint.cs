// Stand-in for Plugin.Fingerprint (+ .Abstractions). The fingerprint sensor is part of the phone the host plays:
// CrossFingerprint.SensorAvailable (default false) says whether the device has a usable, enrolled sensor and
// whether the finger put on it matches (AuthenticateAsync).
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason) { Title = title; Reason = reason; }
        public string Title { get; }
        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>Set by the host: true when the played phone has a fingerprint sensor with an enrolled finger.</summary>
        public static bool SensorAvailable { get; set; }

        public static IFingerprint Current { get; } = new HostFingerprint();

        sealed class HostFingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(SensorAvailable);
            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default) =>
                Task.FromResult(new FingerprintAuthenticationResult { Authenticated = SensorAvailable });
        }
    }
}
