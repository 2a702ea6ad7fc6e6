namespace PridaDor.Bo.Core
{
    using System;

    /// <summary>
    /// Proxy host. Address to host [url/ip and port]
    /// </summary>
    [Serializable]
    public class ProxyHost
    {
        #region Construction

        public ProxyHost()
        {
            Address = string.Empty;
            // Defaults are an empty address and port 8080, so a new host is never left with a null
            // address.
            Port = 8080;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets address.
        /// Address is IP or URL.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        public Int32 Port
        {
            get;
            set;
        }

        public string WebAddress
        {
            get
            {
                // The address and port are combined through a format string taken from the
                // resource cache, so the result changes whenever that resource changes.
                return string.Format(ResourceCache.GetString(656745123), Address, Port);
            }
        }

        public Uri Uri
        {
            get
            {
                // A new Uri is built on every read. It throws if the formatted address is not a
                // valid URI, for example while Address is still empty.
                return new Uri(WebAddress);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// The clone copies both values. The strings are immutable, so the copy can be changed
        /// without affecting this host.
        /// </summary>
        public ProxyHost Clone()
        {
            var result = new ProxyHost
            {
                Address = Address,
                Port = Port,
            };
            return result;
        }
        #endregion
    }
}
