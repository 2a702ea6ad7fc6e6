namespace PridaDor.Bo.Core
{
    /// <summary>
    /// How support expires. The first four values repeat LicenseExpirationType in the same order.
    /// </summary>
    public enum LicenseScope
    {
        NotExpires,
        ExpiresAfterDaysRegistration,
        ExpiresAfterDaysCreation,
        ExpiresOnDate,
        ExpiresByProductVersionNumber
    }
}
