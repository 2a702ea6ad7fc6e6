using System;
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// Trial state kept in the encrypted activation file: the server's answer, the trial window
    /// and the bindings it was granted for.
    /// </summary>
    public class LocalActivation
    {
        public ClientActivationResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }

        public DateTime AllowedStartDate { get; set; }

        public DateTime AllowedEndDate { get; set; }

        public bool UseLaunchesLimit { get; set; }

        public int Launches { get; set; }

        public int LaunchesMax { get; set; }

        public PlatformBindings CurrentBindings { get; set; }

        public EncryptedSymmetricKey AesEncryptedKey { get; set; }

        public PlatformBindingKeys PlatformBindingKeys { get; set; }
    }
}
