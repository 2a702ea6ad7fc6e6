/*
 * Carries a server reply message together with the remote licensing services and server list. The
 * parameterless constructor leaves RemoteServices null until a caller assigns it, and the setter
 * accepts null.
 */
using PridaDor.Bo.PluginsXml;

namespace PridaDor.Bo.Core.Response
{
    public class RemoteServicesResponse : ResponseBase
    {
        private RemoteServices remoteServices;

        public RemoteServicesResponse()
        {
        }

        public RemoteServicesResponse(string message, RemoteServices remoteServices)
        {
            this.Message = message;
            this.RemoteServices = remoteServices;
        }

        public RemoteServices RemoteServices
        {
            get { return this.remoteServices; }
            set { this.remoteServices = value; }
        }
    }
}
