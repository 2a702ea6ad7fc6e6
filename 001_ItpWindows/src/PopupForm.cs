/*
 * Shows licensing popups as local HTML pages in an embedded browser and turns clicks on special
 * "itp:" links into licensing actions. Each page load sets the window size, title and page file
 * from the session for the current popup type. When the document completes, placeholder text is
 * replaced with project or product names, the last used licence code is filled in, and content
 * that depends on licence state is filled. Navigation URLs are parsed into an EventId and
 * dispatched by ProcessLink to handlers that call the licensing client, switch to another popup
 * page or close the window. Closing can run licence checks that end the whole process, and an
 * optional one-second timer counts down to an automatic close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using PridaDor;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services.Local;
using ItpWindows.Forms;

internal sealed partial class PopupForm : Form
{
	#region Fields

	/// <summary>
	/// Gives the window size, page file path, language and page existence checks for each popup
	/// type.
	/// </summary>
	private readonly PopupSession session;
	private readonly ItpClient itpClient;
	/// <summary>
	/// Shows error and status messages. It is built with the product name, the close behaviour and
	/// the silent flag from the constructor.
	/// </summary>
	private readonly PopupLauncher formsHelper;

	/// <summary>
	/// Set on Load. Both the title countdown and the auto-close timer measure their deadline from
	/// this moment.
	/// </summary>
	private DateTime startDate;
	/// <summary>
	/// The popup type currently shown. BrowseToPage changes it, and the handlers that run after the
	/// document completes read it to decide what to fill in.
	/// </summary>
	private PopupType popupType;

	private IContainer components;
	private WebBrowser HtmlBrowser;
	private Timer WaitAutoCloseTimer;

	#endregion

	#region Ctors

	public PopupForm(ItpClient itpClient, PopupSession session, PopupType popupType)
	{
		this.session = session;
		this.popupType = popupType;
		this.itpClient = itpClient;

		// Silent mode is on only when the configured activation display type is NextTime. A null
		// setting counts as not silent.
		bool isSilentMode = (itpClient.PopupsSettings.ShowActivationType != null && itpClient.PopupsSettings.ShowActivationType == ShowActivationPopupType.NextTime);
		// Built before InitializeComponent, so any handler that shows a message already has a
		// helper to use.
		this.formsHelper = new PopupLauncher(itpClient.GetProductName(), itpClient.PopupsSettings.HowToClose, isSilentMode);

		InitializeComponent();

		Icon = ImageResources.GetIconResource();
		TopMost = itpClient.PopupsSettings.UseTopMostFlag;
	}

	#endregion

	#region Constants

	/// <summary>
	/// Tag names whose child elements InitElements also scans for placeholders. The check in
	/// IsJsEventSource ignores case, so the HTML tag "A" matches "a".
	/// </summary>
	private static readonly string[] JsEventSources =
	{
		"buttonlike",
		"a"
	};

	/// <summary>
	/// Default file names for saved certificates, indexed by the integer value of CertificateKind,
	/// so their order must follow that enum. Each entry is a format string that takes the cleaned
	/// product name as its first argument.
	/// </summary>
	private static readonly string[] CertificateFileNames =
	{
		Strings.Decode(-1776058276),
		Strings.Decode(-1776058242),
		Strings.Decode(-1776057958)
	};

	/// <summary>
	/// Known placeholder keys. The position of a key is cast straight to PlaceholderKind, so this
	/// order must match that enum.
	/// </summary>
	private static readonly string[] ImageSourceItems =
	{
		"projectname_offset",
		"productname_offset"
	};

	#endregion

	#region Event Handlers

	private void PopupForm_Load(object sender, EventArgs e)
	{
		// Must be set before BrowseToPage, because UpdateFormTitle works out the remaining time
		// from startDate.
		startDate = DateTime.Now;

		WindowStyler.EnableThemesSupport(Handle);

		BrowseToPage();

	    // UseAutoClose is a nullable bool, so only an explicit true starts the countdown. Null or
	    // false leaves the timer off.
	    WaitAutoCloseTimer.Enabled = (itpClient.PopupsSettings.UseAutoClose == true);
	}

	private void BrowseToPage()
	{
		BrowseToPage(popupType);
	}

	/// <summary>
	/// Every page switch goes through here. It stores the new type first, because
	/// OnDocumentCompleted and FormClose later read the field, not this argument. It then resizes,
	/// starts navigation, sets the title and recenters the window. Navigation is asynchronous, so
	/// the content filling happens later, in OnDocumentCompleted.
	/// </summary>
	private void BrowseToPage(PopupType popupType)
	{
		this.popupType = popupType;

		WindowSize windowSize = session.GetWindowSize(this.popupType);
		ClientSize = new Size(windowSize.Width, windowSize.Height);

		string htmlPage = session.GetPopupFilePath(this.popupType);
		HtmlBrowser.Navigate(htmlPage);

		UpdateFormTitle();

		CenterToScreen();
	}

	private void UpdateFormTitle()
	{
		// The title is the popup key of the current type, plus a countdown when auto-close is on.
		string formTitle = PopupSession.GetPopupKey(popupType);
		if (itpClient.PopupsSettings.UseAutoClose != null && itpClient.PopupsSettings.UseAutoClose.Value)
		{
			// When no number of minutes is configured, the title counts down from 5 minutes. The
			// timer tick handler instead stops the timer when the setting is null.
			int minsToExpire = (itpClient.PopupsSettings.AutoCloseMins ?? 5);
			TimeSpan timeLeft = (startDate.AddMinutes(minsToExpire) - DateTime.Now);

			// The parts are not zero-padded. For example, with 5 minutes configured and 55 seconds
			// elapsed, 4 minutes and 5 seconds remain and the title ends in " (4:5)".
			string ttl = String.Format(" ({0}:{1})", timeLeft.Minutes, timeLeft.Seconds);
			this.Text = formTitle + ttl;
		}
		else
		{
			this.Text = formTitle;
		}
	}

	private bool GetSaveFileName(CertificateKind certificateKind, out string fileName)
	{
		// The product name is cleaned with a regex before it goes into the default file name.
		string productName = Regex.Replace(itpClient.GetProductName(), Strings.Decode(-1776058100), Strings.Decode(-1776058109), RegexOptions.IgnoreCase);
		// Picks the file name template for this certificate kind and puts the product name into
		// it.
		string defaultFileName = string.Format(CertificateFileNames[(int)certificateKind], productName);

		// If the user cancels, the caller gets false and an empty name.
		fileName = string.Empty;
		using (SaveFileDialog saveFileDialog = new SaveFileDialog())
		{
			saveFileDialog.Title = Strings.Decode(-1776058085);
			saveFileDialog.CreatePrompt = false;
			saveFileDialog.InitialDirectory = FoldersService.WorkingFolder;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.FileName = defaultFileName;
			saveFileDialog.Filter = Strings.Decode(-1776058054);
			saveFileDialog.DefaultExt = Strings.Decode(-1776057986);

			// Only OK yields a path. Cancel or closing the dialog returns false.
			if (saveFileDialog.ShowDialog() != DialogResult.OK) { return false; }

			fileName = saveFileDialog.FileName;
		}

		return true;
	}

	/// <summary>
	/// Same dialog setup as GetSaveFileName, with the same filter and extension, but it picks an
	/// existing file to load. It returns false and an empty name when cancelled.
	/// </summary>
	private bool GetOpenFileName(out string fileName)
	{
		fileName = string.Empty;
		using (OpenFileDialog openFileDialog = new OpenFileDialog())
		{
			openFileDialog.Title = Strings.Decode(-1776057999);
			openFileDialog.InitialDirectory = FoldersService.WorkingFolder;
			openFileDialog.Filter = Strings.Decode(-1776058054);
			openFileDialog.DefaultExt = Strings.Decode(-1776057986);

			if (openFileDialog.ShowDialog() != DialogResult.OK) { return false; }

			fileName = openFileDialog.FileName;
		}

		return true;
	}

	private bool SaveActivationCertificate(ItpClient itpClient, WebBrowser webbrowser)
	{
		string outputCertificatePath;
		// Cancelling the dialog still returns true, so ProcessLink treats the click as handled and
		// the navigation is cancelled without a message.
		if (!GetSaveFileName(CertificateKind.Activation, out outputCertificatePath)) { return true; };

		try
		{
			// The client writes the request certificate to the chosen path. A response code other
			// than Ok, or any exception, is shown to the user and the form stays open.
			ActivationResponse activationResponse = itpClient.CreateActivationRequestCertificate(outputCertificatePath);
			if (activationResponse.ResponseCode != ClientActivationResponseCode.Ok)
			{
				formsHelper.ShowPopupWithoutClose(activationResponse.ToString());
				return true;
			}
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		return true;
	}

	private bool SaveRegistrationCertificate(ItpClient itpClient, WebBrowser webbrowser)
	{
		string outputCertificatePath;
		if (!GetSaveFileName(CertificateKind.Registration, out outputCertificatePath)) { return true; };

		// The licence code comes from the page element "gift". If the element is missing, an empty
		// code is sent.
		HtmlElement licenseCodeElement = webbrowser.Document.GetElementById("gift");
		string licenseCode = string.Empty;
		if (licenseCodeElement != null) { licenseCode = licenseCodeElement.GetAttribute("value").Trim(); }

		try
		{
			RegistrationResponse registrationResponse = itpClient.CreateRegistrationRequestCertificate(outputCertificatePath, licenseCode);
			if (registrationResponse.ResponseCode != ClientRegistrationResponseCode.Ok)
			{
				formsHelper.ShowPopupWithoutClose(registrationResponse.Message);
				return true;
			}
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		return true;
	}

	private bool SaveRenewalCertificate(ItpClient itpClient, WebBrowser webbrowser)
	{
		string outputCertificatePath;
		if (!GetSaveFileName(CertificateKind.Renewal, out outputCertificatePath)) { return true; };

		HtmlElement licenseCodeElement = webbrowser.Document.GetElementById("gift");
		string licenseCode = string.Empty;
		if (licenseCodeElement != null) { licenseCode = licenseCodeElement.GetAttribute("value").Trim(); }

		// The renewal code comes from a second input element. A missing element again gives an
		// empty string.
		HtmlElement renewalCodeElement = webbrowser.Document.GetElementById(Strings.Decode(-1776056436));
		string renewalCode = string.Empty;
		if (renewalCodeElement != null) { renewalCode = renewalCodeElement.GetAttribute("value").Trim(); }

		try
		{
			RenewLicenseResponse renewLicenseResponse = itpClient.CreateRenewalRequestCertificate(outputCertificatePath, renewalCode, licenseCode);
			if (renewLicenseResponse.ResponseCode != ClientRenewalResponseCode.Ok)
			{
				formsHelper.ShowPopupWithoutClose(renewLicenseResponse.Message);
				return true;
			}
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		return true;
	}

	/// <summary>
	/// Writes the chosen file path into the page input with the given id.
	/// ActivateSoftwareByCertificate and the other "by certificate" handlers later read it back
	/// from there. Nothing changes when the dialog is cancelled or the element is missing.
	/// </summary>
	private bool BrowseForCertificateFile(string elementId, WebBrowser webbrowser)
	{
		string fileName;
		if (GetOpenFileName(out fileName))
		{
			HtmlElement certificatePathElement = webbrowser.Document.GetElementById(elementId);
			if (certificatePathElement != null)
			{
				certificatePathElement.SetAttribute("value", fileName);
			}
		}

		return true;
	}

	/// <summary>
	/// Online activation. Ok closes the form, CannotActivate and TrialIsExpired switch pages, and
	/// any other code leaves the page as it is without a message. An exception is shown and the
	/// form stays open.
	/// </summary>
	private bool ActivateSoftware(WebBrowser webbrowser)
	{
		ActivationResponse activationResponse = null;
		try
		{
			activationResponse = itpClient.ActivateSoftware();
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		// The response is only read on this path, because an exception already returned above.
		if (activationResponse.ResponseCode == ClientActivationResponseCode.Ok)
		{
			Close();
			return true;
		}

		if (activationResponse.ResponseCode == ClientActivationResponseCode.CannotActivate)
		{
			// When activation could not be done, the form switches to an email page only if that page's file
			// exists. Otherwise it stays on the current page without any message.
			PopupType popupTypeToShow = (itpClient.IsTrialEnabled() ? PopupType.TrialActivationByEmail : PopupType.RetailRegistrationByEmail);
			if (session.PopupFileExists(popupTypeToShow))
			{
				BrowseToPage(popupTypeToShow);
			}

			return true;
		}

		if (activationResponse.ResponseCode == ClientActivationResponseCode.TrialIsExpired)
		{
			// With the CloseWindow close behaviour, an expired or invalid licence simply closes the
			// popup instead of offering registration.
			if (itpClient.PopupsSettings.HowToClose == PopupCloseBehavior.CloseWindow)
			{
				Close();
				return true;
			}

			// Otherwise the form goes straight to the registration page, trial or retail depending
			// on whether a trial is enabled.
			BrowseToPage(itpClient.IsTrialEnabled() ? PopupType.TrialRegistrationDirectly : PopupType.RetailRegistrationDirectly);
			return true;
		}

		return true;
	}

	/// <summary>
	/// Loads an activation response certificate from the path the user put into the
	/// "activationfile" input. An empty path is still passed to the client, which decides how to
	/// report it.
	/// </summary>
	private bool ActivateSoftwareByCertificate(WebBrowser webbrowser)
	{
		string activationResponseCertificatePath = string.Empty;
		HtmlElement certificatePathElement = webbrowser.Document.GetElementById("activationfile");
		if (certificatePathElement != null)
		{
			activationResponseCertificatePath = certificatePathElement.GetAttribute("value");
		}

		ActivationResponse activationResponse = null;
		try
		{
			activationResponse = itpClient.UseActivationResponseCertificate(activationResponseCertificatePath);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (activationResponse.ResponseCode == ClientActivationResponseCode.Ok)
		{
			Close();
			return true;
		}

		formsHelper.ShowPopupWithoutClose(activationResponse.Message);

		return true;
	}

	/// <summary>
	/// Registers with the licence code typed into "gift". Ok closes the form. ActivationNotFound
	/// switches to the direct registration page. Every other code except the unbind case is shown
	/// as a message.
	/// </summary>
	private bool RegisterSoftware(WebBrowser webbrowser)
	{
		HtmlElement licenseCodeElement = webbrowser.Document.GetElementById("gift");
		string licenseCode = string.Empty;
		if (licenseCodeElement != null) { licenseCode = licenseCodeElement.GetAttribute("value").Trim(); }

		RegistrationResponse registrationResponse = null;
		try
		{
			registrationResponse = itpClient.RegisterSoftware(licenseCode);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (registrationResponse.ResponseCode == ClientRegistrationResponseCode.Ok)
		{
			Close();
			return true;
		}

		// When the user cancelled unbinding at the computer limit, the form stays open and shows no
		// message.
		if (registrationResponse.ResponseCode == ClientRegistrationResponseCode.ComputersLimitUnbindAllowed)
		{
			return true;
		}

		// Registration needs an earlier activation. The form moves to the direct registration page
		// for the trial or retail flavour, but only if that page file exists.
		if (registrationResponse.ResponseCode == ClientRegistrationResponseCode.ActivationNotFound)
		{
			PopupType popupTypeToShow = (itpClient.IsTrialEnabled() ? PopupType.TrialRegistrationDirectly : PopupType.RetailRegistrationDirectly);
			if (session.PopupFileExists(popupTypeToShow))
			{
				BrowseToPage(popupTypeToShow);
			}

			return true;
		}

		formsHelper.ShowPopupWithoutClose(registrationResponse.Message);

		return true;
	}

	/// <summary>
	/// Same outcome handling as RegisterSoftware, except that ActivationNotFound has no page
	/// fallback and is shown as a message.
	/// </summary>
	private bool RegisterSoftwareByCertificate(WebBrowser webbrowser)
	{
		string registrationResponseCertificatePath = string.Empty;
		HtmlElement certificatePathElement = webbrowser.Document.GetElementById("registrationfile");
		if (certificatePathElement != null)
		{
			registrationResponseCertificatePath = certificatePathElement.GetAttribute("value");
		}

		RegistrationResponse registrationResponse = null;
		try
		{
			registrationResponse = itpClient.UseRegistrationResponseCertificate(registrationResponseCertificatePath);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (registrationResponse.ResponseCode == ClientRegistrationResponseCode.Ok)
		{
			Close();
			return true;
		}

		if (registrationResponse.ResponseCode == ClientRegistrationResponseCode.ComputersLimitUnbindAllowed)
		{
			return true;
		}

		formsHelper.ShowPopupWithoutClose(registrationResponse.Message);

		return true;
	}

	/// <summary>
	/// The renewal code and licence code are read from the page the same way SaveRenewalCertificate
	/// reads them, and are passed in the order renewal code, then licence code.
	/// </summary>
	private bool RenewalLicense(WebBrowser webbrowser)
	{
		HtmlElement licenseCodeElement = webbrowser.Document.GetElementById("gift");
		string licenseCode = string.Empty;
		if (licenseCodeElement != null) { licenseCode = licenseCodeElement.GetAttribute("value").Trim(); }

		HtmlElement renewalCodeElement = webbrowser.Document.GetElementById(Strings.Decode(-1776056436));
		string renewalCode = string.Empty;
		if (renewalCodeElement != null) { renewalCode = renewalCodeElement.GetAttribute("value").Trim(); }

		RenewLicenseResponse renewLicenseResponse = null;
		try
		{
			renewLicenseResponse = itpClient.RenewLicenseCode(renewalCode, licenseCode);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (renewLicenseResponse.ResponseCode == ClientRenewalResponseCode.Ok)
		{
			Close();
			return true;
		}

		// When renewal could not be done, the form falls back to the renew-by-email page, if that
		// page exists.
		if (renewLicenseResponse.ResponseCode == ClientRenewalResponseCode.CannotRenew)
		{
			if (session.PopupFileExists(PopupType.LicenseRenewalByEmail))
			{
				BrowseToPage(PopupType.LicenseRenewalByEmail);
			}
			return true;
		}

		formsHelper.ShowPopupWithoutClose(renewLicenseResponse.Message);

		return true;
	}

	/// <summary>
	/// On success, a confirmation message is shown before the form closes. Any other code is shown
	/// and the form stays open.
	/// </summary>
	private bool RenewalLicenseByCertificate(WebBrowser webbrowser)
	{
		string renewalResponseCertificatePath = string.Empty;
		HtmlElement certificatePathElement = webbrowser.Document.GetElementById("renewalfile");
		if (certificatePathElement != null)
		{
			renewalResponseCertificatePath = certificatePathElement.GetAttribute("value");
		}

		RenewLicenseResponse renewLicenseResponse = null;
		try
		{
			renewLicenseResponse = itpClient.UseRenewalResponseCertificate(renewalResponseCertificatePath);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (renewLicenseResponse.ResponseCode == ClientRenewalResponseCode.Ok)
		{
			formsHelper.ShowPopupWithoutClose("Modification ID is updated in the license activation key. -or- New updated license activation key is downloaded.");
			Close();
			return true;
		}

		formsHelper.ShowPopupWithoutClose(renewLicenseResponse.Message);

		return true;
	}

	/// <summary>
	/// Opens the proxy dialog modally, owned by this form and starting from the client's current
	/// settings. Only OK applies the new proxy.
	/// </summary>
	private bool OpenProxySettings()
	{
		using (FormProxySettings changeProxyForm = new FormProxySettings(itpClient.GetProxySettings()))
		{
			if (changeProxyForm.ShowDialog(this) == DialogResult.OK)
			{
				itpClient.SetProxy(changeProxyForm.Proxy);
			}
		}
		return true;
	}

	/// <summary>
	/// Subscribes with the trimmed value of the "email" input. Success and failure both end with a
	/// message, and the form stays open either way.
	/// </summary>
	private bool SubscribeForNews(WebBrowser webbrowser)
	{
		HtmlElement emailElement = webbrowser.Document.GetElementById("email");
		string emailAddress = string.Empty;
		if (emailElement != null) { emailAddress = emailElement.GetAttribute("value").Trim(); }

		SubscribeForNewsResponse subscribeForNewsResponse = null;
		try
		{
			subscribeForNewsResponse = itpClient.SubscribeForNews(emailAddress);
		}
		catch (Exception ex)
		{
			formsHelper.ShowPopupWithoutClose(ex.Message);
			return true;
		}

		if (subscribeForNewsResponse.ResponseCode == ClientSubscribeForNewsResponseCode.Ok)
		{
			formsHelper.ShowPopupWithoutClose("Спасибо! Подписка выполнена.");
			return true;
		}

		formsHelper.ShowPopupWithoutClose(subscribeForNewsResponse.Message);

		return true;
	}

	/// <summary>
	/// Ticks the privacy checkbox by setting its "checked" attribute. It returns false when the
	/// element is missing, which makes OnEvent show the event name in a message box.
	/// </summary>
	private bool ConfirmPrivacy(WebBrowser webbrowser)
	{
		HtmlElement checkbox = webbrowser.Document.GetElementById("chkPrivacy");
		if (checkbox == null) { return false; }

        const string setProperty = "checked";
		checkbox.SetAttribute(setProperty, setProperty);
		return true;
	}

	/// <summary>
	/// Runs the action for a parsed event. A true result tells OnEvent the click was handled. False
	/// comes back when there is no document, when the id has no case here, or from a handler that
	/// returns false; OnEvent then shows the event name. Every case that gets past the document
	/// check returns true except ConfirmPrivacy, which can return false.
	/// </summary>
	private bool ProcessLink(EventId id, WebBrowser webbrowser, string url)
	{
		if (webbrowser == null || webbrowser.Document == null) { return false; }

		switch (id)
		{
			case EventId.ID_OPEN_MELRERIX_SITE:
				TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(Strings.Decode(-1776056681));
				return true;

			case EventId.ID_OPEN_SUPPORT:
				// A web page support source is opened in the default browser. Any other support
				// type is started as a process, with a fixed prefix in front of the configured
				// source.
				if (itpClient.PopupsSettings.Support.SupportType == PopupSupportType.WebPage)
				{
					TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(itpClient.PopupsSettings.Support.SupportSource);
				}
				else
				{
					TelvoRix.LocalSystem.ProcessStart(Strings.Decode(-1776056655) + itpClient.PopupsSettings.Support.SupportSource);
				}
				return true;

			case EventId.ID_OPEN_PRIVACY_POLICY:
				TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(Strings.Decode(-1776056813));
				return true;

			case EventId.ID_OPEN_RESTORE_LICENSE:
				TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(Strings.Decode(-1776056763));
				return true;

			case EventId.ID_PASTE_LICENSE_CODE:
				{
					// Pasting only happens when the clipboard holds text. Otherwise the click is
					// still treated as handled.
					if (Clipboard.ContainsText()) { PasteLicenseCode(webbrowser); }
					return true;
				}

			case EventId.ID_PASTE_RENEWAL_CODE:
				{
					if (Clipboard.ContainsText()) { PasteRenewalCode(webbrowser); }
					return true;
				}

			case EventId.ID_PURCHASE_RENEWAL_CODE:
				{
					string renewalPurchaseLink = itpClient.GetRenewalPurchaseLink();
					// When the client has no purchase link, a message is shown instead of opening
					// a browser.
					if (string.IsNullOrEmpty(renewalPurchaseLink))
					{
						formsHelper.ShowPopupWithoutClose(Strings.Decode(-1776056583));
						return true;
					}

					TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(renewalPurchaseLink);
					return true;
				}

            case EventId.ID_PURCHASE_LICENSE_CODE:
				{
					string buyNowLink = itpClient.GetBuyNowLink();
					if (string.IsNullOrEmpty(buyNowLink))
					{
						formsHelper.ShowPopupWithoutClose(Strings.Decode(-1776056633));
						return true;
					}

					TelvoRix.LocalSystem.DefaultBrowser.OpenUrl(buyNowLink);
					return true;
				}

			case EventId.ID_SAVE_ACTIVATION_CERTIFICATE:
				{
					return SaveActivationCertificate(itpClient, webbrowser);
				}

			case EventId.ID_SAVE_REGISTRATION_CERTIFICATE:
				{
					return SaveRegistrationCertificate(itpClient, webbrowser);
				}

			case EventId.ID_SAVE_RENEWAL_CERTIFICATE:
				{
					return SaveRenewalCertificate(itpClient, webbrowser);
				}

			case EventId.ID_BROWSE_ACTIVATION_CERTIFICATE:
				{
					return BrowseForCertificateFile("activationfile", webbrowser);
				}

			case EventId.ID_BROWSE_REGISTRATION_CERTIFICATE:
				{
					return BrowseForCertificateFile("registrationfile", webbrowser);
				}

			case EventId.ID_BROWSE_RENEWAL_CERTIFICATE:
				{
					return BrowseForCertificateFile("renewalfile", webbrowser);
				}

			case EventId.ID_ACTIVATE_SOFTWARE:
				return ActivateSoftware(webbrowser);

			case EventId.ID_ACTIVATE_SOFTWARE_BY_CERTIFICATE:
				return ActivateSoftwareByCertificate(webbrowser);

			case EventId.ID_REGISTER_SOFTWARE:
				return RegisterSoftware(webbrowser);

			case EventId.ID_REGISTER_SOFTWARE_BY_CERTIFICATE:
				return RegisterSoftwareByCertificate(webbrowser);

			case EventId.ID_RENEW_LICENSE:
				return RenewalLicense(webbrowser);

			case EventId.ID_RENEW_LICENSE_BY_CERTIFICATE:
				return RenewalLicenseByCertificate(webbrowser);

            case EventId.ID_SUBSCRIBE_FOR_NEWS:
				return SubscribeForNews(webbrowser);

			case EventId.ID_OPEN_PROXY_SETTINGS:
				return OpenProxySettings();

			case EventId.ID_CONFIRM_PRIVACY:
				return ConfirmPrivacy(webbrowser);

			case EventId.ID_GOTO_ACTIVATE_BY_EMAIL:
				BrowseToPage(PopupType.TrialActivationByEmail);
				return true;

			case EventId.ID_GOTO_ACTIVATE_DIRECTLY:
                BrowseToPage(PopupType.TrialActivationDirectly);
				return true;

			case EventId.ID_GOTO_REGISTER_BY_EMAIL:
                BrowseToPage(itpClient.IsTrialEnabled() ? PopupType.TrialRegistrationByEmail : PopupType.RetailRegistrationByEmail);
				return true;

			case EventId.ID_GOTO_REGISTER_DIRECTLY:
                BrowseToPage(itpClient.IsTrialEnabled() ? PopupType.TrialRegistrationDirectly : PopupType.RetailRegistrationDirectly);
				return true;

			case EventId.ID_GOTO_RENEW_DIRECTLY:
                BrowseToPage(PopupType.LicenseRenewalDirectly);
				return true;

			case EventId.ID_GOTO_RENEW_BY_EMAIL:
                BrowseToPage(PopupType.LicenseRenewalByEmail);
				return true;

			case EventId.ID_CHANGE_LANGUAGE:
				{
					// The language id is parsed out of the same URL. A URL that does not fit the
					// pattern gives an empty id, which is still passed on.
					string tag = GetChangeLanguageId(url);

					ChangeLanguage(tag);
					return true;
				}

			// Uses the same close rules as closing the window, so this link can end the process.
			case EventId.ID_CLOSE_WINDOW:
				FormClose();
				return true;
		}

		return false;
	}

	private void PasteLicenseCode(WebBrowser webbrowser)
	{
		PasteIntoElement(webbrowser, GetClipboardText());
	}

	private void PasteRenewalCode(WebBrowser webbrowser)
	{
		HtmlElement renewalCodeElement = webbrowser.Document.GetElementById(Strings.Decode(-1776056436));
		if (renewalCodeElement != null)
		{
			renewalCodeElement.SetAttribute("value", GetClipboardText());
		}
	}

	/// <summary>
	/// At most 40 characters are kept. For example, a 55-character clipboard text is cut to its
	/// first 40 characters.
	/// </summary>
	private static string GetClipboardText()
	{
		string clipboardText = Clipboard.GetText();
		if (clipboardText.Length > 40)
		{
			clipboardText = clipboardText.Substring(0, 40);
		}

		return clipboardText;
	}

	/// <summary>
	/// The licence code always goes into the element "gift". A missing document or element is
	/// skipped silently.
	/// </summary>
	private static void PasteIntoElement(WebBrowser webbrowser, string value)
	{
		if (webbrowser.Document == null) { return; }
		HtmlElement licenseCode = webbrowser.Document.GetElementById("gift");
		if (licenseCode != null) { licenseCode.SetAttribute("value", value); }
	}

	/// <summary>
	/// Stores the language in the session, then reloads the current popup type so its page file is
	/// looked up again.
	/// </summary>
	private void ChangeLanguage(string id)
	{
		session.SetLanguage(id);
		BrowseToPage();
	}

	/// <summary>
	/// Returns None unless the URL starts with "itp:", ignoring case. For example,
	/// "itp:$/$ID_CLOSE_WINDOW.sprocket" yields group 1 "ID_CLOSE_WINDOW" and so
	/// EventId.ID_CLOSE_WINDOW.
	/// </summary>
	private static EventId GetEventId(string url)
	{
		if (url.IndexOf("itp:", StringComparison.InvariantCultureIgnoreCase) != 0) { return EventId.None; }

		Match match = Patterns.EventUrlPattern.Match(url);
		if (!match.Success) { return EventId.None; }

		// The pattern has two capture groups, so a match has three groups, counting group 0.
		if (match.Groups.Count != 3) { return EventId.None; }

		string eventName = match.Groups[1].Value;
		// Enum.Parse here is case-sensitive and throws for any name not in EventId.
		return (EventId)Enum.Parse(typeof(EventId), eventName);
	}

	/// <summary>
	/// For example, "itp:$/$?ChangeLanguage&amp;id=1049" yields "1049". The id part allows zero
	/// digits, so the result can be empty.
	/// </summary>
	private static string GetChangeLanguageId(string url)
	{
		if (url.IndexOf("itp:", StringComparison.InvariantCultureIgnoreCase) != 0) { return string.Empty; }

		Match match = Patterns.LanguageUrlPattern.Match(url);
		if (!match.Success) { return string.Empty; }

		// One capture group plus group 0 makes two.
		if (match.Groups.Count != 2) { return string.Empty; }

		return match.Groups[1].Value;
	}

	private void InitElements(WebBrowser webbrowser)
	{
		if (webbrowser.Document == null) { return; }

		InitElements(webbrowser.Document.All);
	}

	/// <summary>
	/// First pass: each element whose id starts with "placeholder" has its inner HTML checked and
	/// rewritten when it holds a known key. Second pass: the children of anchor and "buttonlike"
	/// elements are run through the same two passes.
	/// </summary>
	private void InitElements(HtmlElementCollection elementCollection)
	{
		int i;
		for (i = 0; i < elementCollection.Count; i++)
		{
			HtmlElement element = elementCollection[i];

			if (!string.IsNullOrEmpty(element.Id) && element.Id.IndexOf("placeholder", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				string innerHtml;
				if (CheckInnerHtmlForReplacement(element.InnerHtml, out innerHtml))
				{
					element.InnerHtml = innerHtml;
				}
			}
		}

		// process recurse waves
		for (i = 0; i < elementCollection.Count; i++)
		{
			var element = elementCollection[i];
			if (IsJsEventSource(element.TagName))
			{
				InitElements(element.All);
			}
		}
	}

	/// <summary>
	/// Finds the quoted value after itp_offset= and matches it against ImageSourceItems without
	/// regard to case. The greedy pattern runs to the last quote, pipe or apostrophe in the text.
	/// So a value such as "ProductName_Offset" is recognised only when nothing quoted follows it.
	/// </summary>
	private bool CheckInnerHtmlForReplacement(string innerHtml, out Placeholder placeholder)
	{
		placeholder = null;

		if (string.IsNullOrEmpty(innerHtml)) { return false; }

		if (innerHtml.IndexOf("itp_offset", StringComparison.InvariantCultureIgnoreCase) < 0) { return false; }

		Match match = Patterns.PlaceholderPattern.Match(innerHtml);
		if (!match.Success) { return false; }

		string imgSource = match.Value;
		string imgSourceLower = imgSource.ToLower();
		for (int i = 0; i < ImageSourceItems.Length; i++)
		{
			if (String.Compare(ImageSourceItems[i], imgSourceLower, StringComparison.InvariantCulture) == 0)
			{
				// The array index becomes the kind. The text as written, in its original casing,
				// is kept so it can be replaced exactly.
				placeholder = new Placeholder((PlaceholderKind)i, imgSource);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The tag name is uppercased and then compared ignoring case, so the outcome does not depend
	/// on how the tag is cased.
	/// </summary>
	private bool IsJsEventSource(string tagName)
	{
		string tagNameUpperCase = tagName.ToUpper();
		foreach (string jsEventSource in JsEventSources)
		{
			if (String.Compare(jsEventSource, tagNameUpperCase, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Wraps the Placeholder overload and replaces every occurrence of the matched key in the inner
	/// HTML with the resolved name. For example, key "productname_offset" becomes the client's
	/// product name.
	/// </summary>
	private bool CheckInnerHtmlForReplacement(string innerHtml, out string newInnerHtml)
	{
		newInnerHtml = null;

		if (string.IsNullOrEmpty(innerHtml)) { return false; }

		Placeholder placeholder;
		if (CheckInnerHtmlForReplacement(innerHtml, out placeholder))
		{
			string replacement = GetPlaceholderText(placeholder.ImageId);
			newInnerHtml = innerHtml.Replace(placeholder.ImageSource, replacement);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Any kind other than these two gives an empty string, so the key text is simply removed.
	/// </summary>
	private string GetPlaceholderText(PlaceholderKind placeholderKind)
	{
		switch (placeholderKind)
		{
			case PlaceholderKind.ProjectName:
				return itpClient.GetProjectName();

			case PlaceholderKind.ProductName:
				return itpClient.GetProductName();

			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Every navigation of the browser passes through here, including the initial load of the popup
	/// file. URLs that are not events give None and are allowed to load. Event URLs are always
	/// cancelled, so the browser never tries to open "itp:" addresses.
	/// </summary>
	private void OnEvent(object sender, WebBrowserNavigatingEventArgs e)
	{
		string url = e.Url.ToString();
		WebBrowser webBrowser = (WebBrowser)sender;

		EventId eventId = GetEventId(url);
		if (eventId == EventId.None) { return; }

		if (ProcessLink(eventId, webBrowser, url))
		{
			e.Cancel = true;
			return;
		}

		// Reached only when ProcessLink returns false. The event name is shown as a plain message.
		MessageBox.Show(eventId.ToString());
		e.Cancel = true;
	}

	/// <summary>
	/// Runs in this order each time a document finishes loading: placeholder names first, then the
	/// licence code, then the content that depends on licence state.
	/// </summary>
	private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
	{
		WebBrowser webbrowser = (WebBrowser)sender;

		InitElements(webbrowser);
		FillCheckBoxes(webbrowser);
		MarkLanguageListItem(webbrowser);
	}

	/// <summary>
	/// Despite its name, this method puts the last used licence code into the "gift" input on
	/// registration and renewal pages. Other popup types, or an empty stored code, leave the page
	/// unchanged.
	/// </summary>
	private void FillCheckBoxes(WebBrowser webbrowser)
	{
		if (webbrowser.Document == null) { return; }

		switch (popupType)
		{
			case PopupType.TrialRegistrationByEmail:
			case PopupType.TrialRegistrationDirectly:
			case PopupType.RetailRegistrationDirectly:
			case PopupType.RetailRegistrationByEmail:
				{
					string licenseCode = itpClient.GetLastUsedLicenseCode();
					if (string.IsNullOrEmpty(licenseCode)) { break; }
					PasteIntoElement(webbrowser, licenseCode);
					break;
				}

			case PopupType.LicenseRenewalByEmail:
			case PopupType.LicenseRenewalDirectly:
				{
					string licenseCode = itpClient.GetLastUsedLicenseCode();
					if (string.IsNullOrEmpty(licenseCode)) { break; }
					PasteIntoElement(webbrowser, licenseCode);
					break;
				}
		}
	}

	/// <summary>
	/// Despite its name, this method passes the licence state that fits the current page type to
	/// PopupContentFiller. Trial registration pages get full trial data, retail pages get the
	/// blocked and expired flags, trial activation pages get the total trial minutes, and renewal
	/// pages get no values.
	/// </summary>
	private void MarkLanguageListItem(WebBrowser webbrowser)
	{
		if (webbrowser.Document == null) { return; }

		switch (popupType)
		{
			case PopupType.TrialRegistrationDirectly:
			case PopupType.TrialRegistrationByEmail:
			{
				bool isActivated = itpClient.IsSoftwareActivated();
				bool isRegistered = itpClient.IsSoftwareRegistered();
				bool isBlocked = itpClient.IsLicenseBlocked();
				bool isExpired = itpClient.IsLicenseExpired();
				// Remaining trial time is requested in minutes.
				int trialUnitsLeft = itpClient.GetTrialUnitsLeftCount(Dimension.Minutes);
				bool trialLaunchesLimit = itpClient.IsTrialLaunchesLimit();
				int trialLaunchesLeft = itpClient.GetTrialLaunchesLeftCount();

				PopupContentFiller.Fill(webbrowser.Document, 
					isActivated, 
					isRegistered, 
					isBlocked, 
					isExpired, 
					trialUnitsLeft, 
					trialLaunchesLimit, 
					trialLaunchesLeft);
				break;
			}

			case PopupType.RetailRegistrationDirectly:
			case PopupType.RetailRegistrationByEmail:
            {
				bool isBlocked = itpClient.IsLicenseBlocked();
				bool isExpired = itpClient.IsLicenseExpired();

				PopupContentFiller.Fill(webbrowser.Document, isBlocked, isExpired);
				break;
			}

			case PopupType.TrialActivationDirectly:
			case PopupType.TrialActivationByEmail:
			{
				// The client value is cast to int before it is passed to the filler.
				int trialMinutesTotal = (int)itpClient.GetActivationTrialMinutesTotal();

				PopupContentFiller.Fill(webbrowser.Document, trialMinutesTotal);
				break;
			}

			case PopupType.LicenseRenewalDirectly:
			case PopupType.LicenseRenewalByEmail:
			{
				PopupContentFiller.Fill(webbrowser.Document);
				break;
			}
		}
	}

	/// <summary>
	/// Runs the same rules as the close link after the window has closed, so closing from the title
	/// bar can also end the process.
	/// </summary>
	private void OnFormClosed(object sender, FormClosedEventArgs e)
	{
		FormClose();
	}

	private void FormClose()
	{
		// CloseWindow closes the window and leaves the host running whatever the licence state.
		if (itpClient.PopupsSettings.HowToClose == PopupCloseBehavior.CloseWindow)
		{
			Close();
			return;
		}

		// Only the CloseSoftware behaviour runs the licence checks below. Any value other than
		// CloseWindow or CloseSoftware returns without closing or exiting.
		if (itpClient.PopupsSettings.HowToClose == PopupCloseBehavior.CloseSoftware)
		{
			// On the trial activation pages, the only check is activation. Without it the process
			// exits with code 0, and otherwise the window closes.
			if (popupType == PopupType.TrialActivationByEmail || popupType == PopupType.TrialActivationDirectly)
			{
				if (!itpClient.IsSoftwareActivated())
				{
					Environment.Exit(0);
				}

				Close();
				return;
			}

			if (itpClient.IsTrialEnabled())
			{
				if (!itpClient.IsSoftwareActivated())
				{
					Environment.Exit(0);
				}

				// An activated but unregistered trial still ends the process once the trial has
				// elapsed or the computer limit is reached.
				if (itpClient.IsSoftwareActivated() && !itpClient.IsSoftwareRegistered())
				{
					if (itpClient.IsTrialElapsed()) { Environment.Exit(0); }
					if (itpClient.IsComputerLimit()) { Environment.Exit(0); }
				}
			}

			// Without a trial, the software must be registered to keep running.
			if (!itpClient.IsTrialEnabled() && !itpClient.IsSoftwareRegistered())
			{
				Environment.Exit(0);
			}
				

			// A registered licence that is expired or blocked also ends the process. Only when
			// every check passes does the window close normally.
			if (itpClient.IsSoftwareRegistered())
			{
				if (itpClient.IsLicenseExpired() || itpClient.IsLicenseBlocked() || itpClient.IsLicenseBlocked())
				{
					Environment.Exit(0);
				}
			}

			Close();
		}
	}

	/// <summary>
	/// Fires once a second. It stops itself when no number of minutes is configured, and closes the
	/// form once the deadline measured from startDate has passed. For example, with 2 minutes
	/// configured, the close happens on the first tick after 120 seconds.
	/// </summary>
	private void AutoCloseTimerTicked(object sender, EventArgs e)
	{
	    if (itpClient.PopupsSettings.AutoCloseMins == null)
	    {
            WaitAutoCloseTimer.Enabled = false;
	        return;
	    }

		TimeSpan mustExpireTimeSpan = (startDate.AddMinutes(itpClient.PopupsSettings.AutoCloseMins.Value) - DateTime.Now);
        if (mustExpireTimeSpan.TotalSeconds < 0)
        {
            WaitAutoCloseTimer.Enabled = false;
            Close();
        }

        // Refreshes the countdown shown in the title on each tick.
        UpdateFormTitle();
	}

	#endregion

	#region Designer

	/// <summary>
	/// The timer is created with the components container, so disposing the container also disposes
	/// the timer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds a fixed-size window that the browser fills completely. It wires the browser's
	/// DocumentCompleted and Navigating events, a 1000 ms timer tick, and the form's Load and
	/// FormClosed handlers.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.HtmlBrowser = new WebBrowser();
		this.WaitAutoCloseTimer = new Timer(this.components);
		this.SuspendLayout();
		// 
		// HtmlBrowser
		// 
		this.HtmlBrowser.AllowWebBrowserDrop = false;
		this.HtmlBrowser.Dock = DockStyle.Fill;
		this.HtmlBrowser.Location = new Point(0, 0);
		this.HtmlBrowser.MinimumSize = new Size(20, 20);
		this.HtmlBrowser.Name = Strings.Decode(-1776057095);
		this.HtmlBrowser.ScrollBarsEnabled = false;
		this.HtmlBrowser.Size = new Size(284, 262);
		this.HtmlBrowser.TabIndex = 0;
		this.HtmlBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.OnDocumentCompleted);
		this.HtmlBrowser.Navigating += new WebBrowserNavigatingEventHandler(this.OnEvent);
		// 
		// WaitAutoCloseTimer
		// 
		this.WaitAutoCloseTimer.Interval = 1000;
		this.WaitAutoCloseTimer.Tick += new EventHandler(this.AutoCloseTimerTicked);
		// 
		// PopupForm
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(284, 262);
		this.Controls.Add(this.HtmlBrowser);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.Name = Strings.Decode(-1776057334);
		this.Text = Strings.Decode(-1776057318);
		this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
		this.Load += new EventHandler(this.PopupForm_Load);
		this.ResumeLayout(false);
	}

	#endregion

	#region Nested Types

	/// <summary>
	/// The link text between "itp:$/$" and ".sprocket" must spell one of these names exactly,
	/// because GetEventId parses it by name. None is returned for any URL that is not an event.
	/// </summary>
	private enum EventId
	{
		None,
		ID_PURCHASE_LICENSE_CODE,
		ID_ACTIVATE_SOFTWARE,
		ID_SAVE_ACTIVATION_CERTIFICATE,
		ID_BROWSE_ACTIVATION_CERTIFICATE,
		ID_ACTIVATE_SOFTWARE_BY_CERTIFICATE,
		ID_REGISTER_SOFTWARE,
		ID_SAVE_REGISTRATION_CERTIFICATE,
		ID_BROWSE_REGISTRATION_CERTIFICATE,
		ID_REGISTER_SOFTWARE_BY_CERTIFICATE,
		ID_RENEW_LICENSE,
		ID_SAVE_RENEWAL_CERTIFICATE,
		ID_BROWSE_RENEWAL_CERTIFICATE,
		ID_RENEW_LICENSE_BY_CERTIFICATE,
		ID_CLOSE_WINDOW,
		ID_OPEN_SUPPORT,
		ID_OPEN_PRIVACY_POLICY,
		ID_OPEN_RESTORE_LICENSE,
		ID_PASTE_LICENSE_CODE,
		ID_PASTE_RENEWAL_CODE,
		ID_PURCHASE_RENEWAL_CODE,
		ID_GOTO_ACTIVATE_BY_EMAIL,
		ID_GOTO_ACTIVATE_DIRECTLY,
		ID_GOTO_REGISTER_BY_EMAIL,
		ID_GOTO_RENEW_DIRECTLY,
		ID_GOTO_REGISTER_DIRECTLY,
		ID_GOTO_RENEW_BY_EMAIL,
		ID_CHANGE_LANGUAGE,
		ID_OPEN_MELRERIX_SITE,
		ID_SUBSCRIBE_FOR_NEWS,
		ID_OPEN_PROXY_SETTINGS,
		ID_CONFIRM_PRIVACY,
	}

    /// <summary>
    /// EventUrlPattern captures the event name before ".sprocket". LanguageUrlPattern captures the
    /// digits after "ChangeLanguage&amp;id=". PlaceholderPattern captures the quoted value after
    /// itp_offset=.
    /// </summary>
    private static class Patterns
    {
        public static readonly Regex EventUrlPattern = new Regex(@"(?<=itp:\$/\$)(.+?)(\.sprocket)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        public static readonly Regex LanguageUrlPattern = new Regex(@"(?<=itp:\$/\$)\?ChangeLanguage\&id=([\d]*)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        public static readonly Regex PlaceholderPattern = new Regex(@"(?<=itp_offset=[""|']).+(?=[""|'])", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
    }

    /// <summary>
    /// Holds which name to insert, and the exact key text to replace in the inner HTML.
    /// </summary>
    private sealed class Placeholder
	{
		public Placeholder(PlaceholderKind imageId, string imageSource)
		{
			ImageId = imageId;
			ImageSource = imageSource;
		}

		public PlaceholderKind ImageId { get; private set; }

		public string ImageSource { get; private set; }
	}

	#endregion
}
