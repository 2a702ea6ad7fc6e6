/*
 * Marked obsolete in favour of UnbindManyHardwareRequest, this request carries a license code and
 * a single PlatformBindings, while the newer request takes an array of them. Beyond the Obsolete
 * attribute it only stores both values unchanged, starting from null.
 */
namespace PridaDor.Bo.Core.Request
{
    using System;

    /// <summary>
    /// Use <c>UnbindManyHardwareRequest</c> instead.
    /// Request for disallowing license device usage.
    /// </summary>
    [Obsolete("Please use UnbindManyHardwareRequest instead")]
    public class UnbindHardwareRequest : RequestBase
    {
        #region Fields

        private string fieldLicenseCode;
        private PlatformBindings fieldPlatformBindings;

        #endregion

        #region Construction

        public UnbindHardwareRequest()
        {
            return;
        }

        #endregion

        #region Properties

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
        public PlatformBindings PlatformBindings
        {
            get
            {
                return fieldPlatformBindings;
            }

            set
            {
                fieldPlatformBindings = value;
            }
        }

        #endregion
    }
}
