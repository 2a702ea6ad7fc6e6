/*
 * Holds the fields decoded from an offline licence code, each in a private field with a setter
 * and, for most, a getter. RegistrationClient.RegisterOffline checks GetProjectId against the
 * project and fills OrderInfo from the creation date and customer getters. It also hands the whole
 * record to RenewalService.GetLicenseInfo. Several getters do not share their field's name, and
 * the support-by-version getters return the same minimum and maximum versions as GetMinVersion and
 * GetMaxVersion. The test and online validation getters return constants and read no field.
 */
using System;
using PridaDor.Bo.Core;

/// <summary>
/// The fields of an offline licence code, in the order OfflineLicenseCodeGenerator reads them.
/// </summary>
internal sealed class LicenseRecord
{
	/// <summary>
	/// Read back through GetPublicId, so the licence id doubles as the public id.
	/// </summary>
	private Guid m_LicenseId;
	/// <summary>
	/// Read back through GetProjectId; RegisterOffline refuses the code as WrongLicenseCode when it
	/// differs from options.ProjectId.
	/// </summary>
	private Guid m_ProductId;
	private String m_FullName;
	/// <summary>
	/// First and last names are only set; the customer name handed on is the full name.
	/// </summary>
	private String m_FirstName;
	private String m_LastName;
	private String m_Email;
	private String m_Company;
	private String m_Country;
	private String m_City;
	private String m_ZipCode;
	private String m_Address;
	private String m_Phone;
	private Int32 m_ActivationsCount;
	private Guid m_OrderId;
	/// <summary>
	/// Read back through GetDateCreated, and used by RegisterOffline as the order date.
	/// </summary>
	private DateTime m_CreatedDate;
	private LicenseType m_LicenseType;
	private LicenseExpirationType m_ExpirationType;
	private Int32 m_ExpirationDays;
	private Int32 m_ExpirationRuns;
	/// <summary>
	/// Nullable, unlike the creation date; read back through GetLicenseExpiresOnDate.
	/// </summary>
	private DateTime? m_ExpirationDate;
	private LicenseScope m_Scope;
	private Int32 m_ScopeDays;
	private Int32 m_ScopeRuns;
	private DateTime? m_ScopeDate;
	/// <summary>
	/// The minimum and maximum versions also serve as the support range by version.
	/// </summary>
	private PublicProductVersionShort m_MinVersion;
	private PublicProductVersionShort m_MaxVersion;
	private Boolean m_HardwareBound;
	private Int32 m_MaxHardwareCount;
	private Boolean m_SupportIncluded;
	private DateTime? m_SupportExpirationDate;
	private ProductEdition m_Edition;

	public LicenseRecord()
	{
	}

	/// <summary>
	/// Returns the licence id field, not a separate public id.
	/// </summary>
	public Guid GetPublicId()
	{
		return m_LicenseId;
	}

	public void SetLicenseId(Guid a)
	{
		m_LicenseId = a;
	}

	/// <summary>
	/// Returns the product id field set by SetProductId.
	/// </summary>
	public Guid GetProjectId()
	{
		return m_ProductId;
	}

	public void SetProductId(Guid a)
	{
		m_ProductId = a;
	}

	public String GetFullName()
	{
		return m_FullName;
	}

	public void SetFullName(String a)
	{
		m_FullName = a;
	}

	public void SetFirstName(String a)
	{
		m_FirstName = a;
	}

	public void SetLastName(String a)
	{
		m_LastName = a;
	}

	public String GetEmail()
	{
		return m_Email;
	}

	public void SetEmail(String a)
	{
		m_Email = a;
	}

	public String GetCompany()
	{
		return m_Company;
	}

	public void SetCompany(String a)
	{
		m_Company = a;
	}

	public String GetCountry()
	{
		return m_Country;
	}

	public void SetCountry(String a)
	{
		m_Country = a;
	}

	public String GetCity()
	{
		return m_City;
	}

	public void SetCity(String a)
	{
		m_City = a;
	}

	public String GetZipCode()
	{
		return m_ZipCode;
	}

	public void SetZipCode(String a)
	{
		m_ZipCode = a;
	}

	public String GetAddress()
	{
		return m_Address;
	}

	public void SetAddress(String a)
	{
		m_Address = a;
	}

	public String GetPhone()
	{
		return m_Phone;
	}

	public void SetPhone(String a)
	{
		m_Phone = a;
	}

	public void SetActivationsCount(Int32 a)
	{
		m_ActivationsCount = a;
	}

	public void SetOrderId(Guid a)
	{
		m_OrderId = a;
	}

	/// <summary>
	/// Same field as SetCreatedDate, under another name.
	/// </summary>
	public DateTime GetDateCreated()
	{
		return m_CreatedDate;
	}

	public void SetCreatedDate(DateTime a)
	{
		m_CreatedDate = a;
	}

	public LicenseType GetLicenseType()
	{
		return m_LicenseType;
	}

	public void SetLicenseType(LicenseType a)
	{
		m_LicenseType = a;
	}

	public void SetExpirationType(LicenseExpirationType a)
	{
		m_ExpirationType = a;
	}

	public void SetExpirationDays(Int32 a)
	{
		m_ExpirationDays = a;
	}

	public void SetExpirationRuns(Int32 a)
	{
		m_ExpirationRuns = a;
	}

	/// <summary>
	/// Reads the field set by SetExpirationDate.
	/// </summary>
	public DateTime? GetLicenseExpiresOnDate()
	{
		return m_ExpirationDate;
	}

	public void SetExpirationDate(DateTime? a)
	{
		m_ExpirationDate = a;
	}

	public void SetScope(LicenseScope a)
	{
		m_Scope = a;
	}

	public void SetScopeDays(Int32 a)
	{
		m_ScopeDays = a;
	}

	public void SetScopeRuns(Int32 a)
	{
		m_ScopeRuns = a;
	}

	public void SetScopeDate(DateTime? a)
	{
		m_ScopeDate = a;
	}

	public PublicProductVersionShort GetMinVersion()
	{
		return m_MinVersion;
	}

	public void SetMinVersion(PublicProductVersionShort a)
	{
		m_MinVersion = a;
	}

	public PublicProductVersionShort GetMaxVersion()
	{
		return m_MaxVersion;
	}

	public void SetMaxVersion(PublicProductVersionShort a)
	{
		m_MaxVersion = a;
	}

	public void SetHardwareBound(Boolean a)
	{
		m_HardwareBound = a;
	}

	public void SetMaxHardwareCount(Int32 a)
	{
		m_MaxHardwareCount = a;
	}

	public void SetSupportIncluded(Boolean a)
	{
		m_SupportIncluded = a;
	}

	/// <summary>
	/// Reads the field set by SetSupportExpirationDate.
	/// </summary>
	public DateTime? GetSupportExpiresOnDate()
	{
		return m_SupportExpirationDate;
	}

	public void SetSupportExpirationDate(DateTime? a)
	{
		m_SupportExpirationDate = a;
	}

	public void SetEdition(ProductEdition a)
	{
		m_Edition = a;
	}

	/// <summary>
	/// The support range by version: from the minimum version to the maximum one.
	/// </summary>
	public PublicProductVersionShort GetSupportExpiresByProductVersionValidSince()
	{
		// Same value as GetMinVersion; changing one changes both.
		return m_MinVersion;
	}

	public PublicProductVersionShort GetSupportExpiresByProductVersionExpiresOn()
	{
		// Same value as GetMaxVersion.
		return m_MaxVersion;
	}

	/// <summary>
	/// The offline text carries no test flag and no online validation, so an offline licence is
	/// never validated online.
	/// </summary>
	public Boolean GetIsTest()
	{
		return false;
	}

	public Boolean GetUseLicenseValidation()
	{
		return false;
	}

	public Int32 GetLicenseValidationDays()
	{
		// Zero days, matching validation being switched off by GetUseLicenseValidation.
		return 0;
	}
}
