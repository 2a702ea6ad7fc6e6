namespace PridaDor.Bo.Core
{
    /// <summary>
    /// Remote services class-holder.
    /// </summary>
    public class RemoteServices
    {
        #region Fields

        private LicenseService[] fieldLicenseServices;
        private LicenseServer[] fieldLicenseServers;

        #endregion

        #region Properties

        public LicenseService[] LicenseServices
        {
            get
            {
                return fieldLicenseServices;
            }

            set
            {
                fieldLicenseServices = value;
            }
        }

        public LicenseServer[] LicenseServers
        {
            get
            {
                return fieldLicenseServers;
            }

            set
            {
                fieldLicenseServers = value;
            }
        }

        #endregion

        #region Construction

        public RemoteServices()
        {
            // The arrays start empty rather than null, so callers can enumerate them until a
            // caller sets them to null.
            LicenseServices = new LicenseService[] { };
            LicenseServers = new LicenseServer[] { };

            return;
        }

        #endregion
    }
}
