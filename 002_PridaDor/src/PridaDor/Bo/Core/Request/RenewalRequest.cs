/*
 * Request carrying a license code together with a renewal code, on top of what the request base
 * holds. Both start null and are stored as plain strings with no validation.
 */
namespace PridaDor.Bo.Core.Request
{
    public class RenewalRequest : RequestBase
    {
        #region Fields

        private string fieldLicenseCode;
        private string fieldRenewalCode;

        #endregion

        public RenewalRequest()
        {
            return;
        }


        public string LicenseCode
        {
            get
            {
                return fieldLicenseCode;
            }

            set
            {
                fieldLicenseCode = value;
            }
        }

        public string RenewalCode
        {
            get
            {
                return fieldRenewalCode;
            }

            set
            {
                fieldRenewalCode = value;
            }
        }
    }
}
