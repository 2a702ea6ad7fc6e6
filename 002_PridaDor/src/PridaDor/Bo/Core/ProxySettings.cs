namespace PridaDor.Bo.Core
{
    using System;
    using System.Net;
    using Constants;

    /// <summary>
    /// Proxy object for application SmartActivation and SmartUpdate.
    /// </summary>
    [Serializable]
    public class ProxySettings
    {
        #region Construction

        public ProxySettings()
        {
            // By default no proxy is used, and Host is set to a default host so it is not null.
            ProxyType = ProxyType.NoProxy;
            Host = new ProxyHost();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        public ProxyHost Host
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ProxyType ProxyType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the user name and password are used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the user name and password are used; otherwise, <c>false</c>.
        /// </value>
        public bool UseAuthentication
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        public string Username
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get;
            set;
        }

        #endregion

        #region Function

        /// <summary>
        /// Converts to web proxy.
        /// </summary>
        /// <returns></returns>
        public IWebProxy ToWebProxy()
        {
            // Not using proxy? return nothing
            if (ProxyType == ProxyType.NoProxy)
                return null;

            // System default credentials are used unless a custom proxy with authentication is
            // chosen.
            ICredentials credentials = CredentialCache.DefaultCredentials;

            // Username and Password are only read for a custom proxy with UseAuthentication set;
            // otherwise they are ignored even if filled in.
            if (ProxyType == ProxyType.Custom && UseAuthentication)
                credentials = new NetworkCredential(Username, Password);

            // bypassOnLocal false sends local addresses through the proxy as well. This line reads
            // Host.WebAddress, so Host must not be null here.
            IWebProxy result = new WebProxy(Host.WebAddress, /*bypassOnLocal:*/false, /*bypassList:*/null, credentials);

            return result;
        }

        public ProxySettings Clone()
        {
            // A null Host is replaced with a fresh default host, so the clone always has a usable
            // Host.
            var proxySettings = new ProxySettings
            {
                Host = (Host == null)?new ProxyHost():Host.Clone(),
                ProxyType = ProxyType,
                UseAuthentication = UseAuthentication,
                Username = Username,
                Password = Password,
            };
            return proxySettings;
        }
        #endregion

    }
}
