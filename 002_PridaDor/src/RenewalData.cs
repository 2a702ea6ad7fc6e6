/*
 * Holds the values parsed from an offline renewal code, exposed through Get and Set method pairs
 * that do no validation. RenewalService.RenewOffline gets one from RenewalCodeReader.TryParse. It
 * uses the identity fields to accept or reject the code, then the type and expiry fields to
 * rewrite the license's LicenseInfo.
 */
using System;
using PridaDor.Bo.Core;

internal sealed class RenewalData
{
	/// <summary>
	/// Must equal the project's own id; otherwise RenewOffline rejects the code as
	/// WrongRenewalCode.
	/// </summary>
	private Guid m_ProjectId;
	private Guid m_ParentId;
	/// <summary>
	/// Looked up in the loaded registration's RenewalPublicIds to refuse a code that was already
	/// applied. It also becomes the PublicId of the resulting LocalRenewal.
	/// </summary>
	private Guid m_RenewalPublicId;
	/// <summary>
	/// Copied as the Date of the resulting LocalRenewal.
	/// </summary>
	private DateTime m_Date;
	/// <summary>
	/// The type the license must already have: compared by TypeId with the type read from the
	/// license code.
	/// </summary>
	private LicenseType m_LicenseType;
	/// <summary>
	/// The type the license is given after renewal; it overwrites LicenseInfo.LicenseType.
	/// </summary>
	private LicenseType m_RenewalLicenseType;
	/// <summary>
	/// Chooses which of the next three fields sets the new license expiry.
	/// </summary>
	private LicenseExpirationType m_ExpirationType;
	private Int32 m_DaysAfterRegistration;
	private Int32 m_DaysAfterCreation;
	private DateTime? m_ExpiresOnDate;
	/// <summary>
	/// Chooses which support field applies: a day count, a fixed date, or ProductVersion.
	/// </summary>
	private LicenseScope m_SupportExpirationType;
	private Int32 m_SupportDaysAfterRegistration;
	private Int32 m_SupportDaysAfterCreation;
	private DateTime? m_SupportExpiresOnDate;
	/// <summary>
	/// Used only when the support rule is ExpiresByProductVersionNumber.
	/// </summary>
	private PublicProductVersionShort m_ProductVersion;
	private Boolean m_IsEnabled;
	private DateTime? m_ProductVersionExpiresOn;
	private ProductEdition m_LicenseSource;

	public RenewalData()
	{
	}

	public Guid GetProjectId()
	{
		return m_ProjectId;
	}

	public void SetProjectId(Guid a)
	{
		m_ProjectId = a;
	}

	public Guid GetParentId()
	{
		return m_ParentId;
	}

	public void SetParentId(Guid a)
	{
		m_ParentId = a;
	}

	public Guid GetRenewalPublicId()
	{
		return m_RenewalPublicId;
	}

	public void SetRenewalPublicId(Guid a)
	{
		m_RenewalPublicId = a;
	}

	public DateTime GetDate()
	{
		return m_Date;
	}

	public void SetDate(DateTime a)
	{
		m_Date = a;
	}

	public LicenseType GetLicenseType()
	{
		return m_LicenseType;
	}

	public void SetLicenseType(LicenseType a)
	{
		m_LicenseType = a;
	}

	public LicenseType GetRenewalLicenseType()
	{
		return m_RenewalLicenseType;
	}

	public void SetRenewalLicenseType(LicenseType a)
	{
		m_RenewalLicenseType = a;
	}

	public LicenseExpirationType GetExpirationType()
	{
		return m_ExpirationType;
	}

	public void SetExpirationType(LicenseExpirationType a)
	{
		m_ExpirationType = a;
	}

	public Int32 GetDaysAfterRegistration()
	{
		return m_DaysAfterRegistration;
	}

	public void SetDaysAfterRegistration(Int32 a)
	{
		m_DaysAfterRegistration = a;
	}

	public Int32 GetDaysAfterCreation()
	{
		return m_DaysAfterCreation;
	}

	public void SetDaysAfterCreation(Int32 a)
	{
		m_DaysAfterCreation = a;
	}

	public DateTime? GetExpiresOnDate()
	{
		return m_ExpiresOnDate;
	}

	public void SetExpiresOnDate(DateTime? a)
	{
		m_ExpiresOnDate = a;
	}

	public LicenseScope GetSupportExpirationType()
	{
		return m_SupportExpirationType;
	}

	public void SetSupportExpirationType(LicenseScope a)
	{
		m_SupportExpirationType = a;
	}

	public Int32 GetSupportDaysAfterRegistration()
	{
		return m_SupportDaysAfterRegistration;
	}

	public void SetSupportDaysAfterRegistration(Int32 a)
	{
		m_SupportDaysAfterRegistration = a;
	}

	public Int32 GetSupportDaysAfterCreation()
	{
		return m_SupportDaysAfterCreation;
	}

	public void SetSupportDaysAfterCreation(Int32 a)
	{
		m_SupportDaysAfterCreation = a;
	}

	public DateTime? GetSupportExpiresOnDate()
	{
		return m_SupportExpiresOnDate;
	}

	public void SetSupportExpiresOnDate(DateTime? a)
	{
		m_SupportExpiresOnDate = a;
	}

	public PublicProductVersionShort GetProductVersion()
	{
		return m_ProductVersion;
	}

	public void SetProductVersion(PublicProductVersionShort a)
	{
		m_ProductVersion = a;
	}

	public Boolean GetIsEnabled()
	{
		return m_IsEnabled;
	}

	public void SetIsEnabled(Boolean a)
	{
		m_IsEnabled = a;
	}

	public DateTime? GetProductVersionExpiresOn()
	{
		return m_ProductVersionExpiresOn;
	}

	public void SetProductVersionExpiresOn(DateTime? a)
	{
		m_ProductVersionExpiresOn = a;
	}

	public ProductEdition GetLicenseSource()
	{
		return m_LicenseSource;
	}

	public void SetLicenseSource(ProductEdition a)
	{
		m_LicenseSource = a;
	}
}
