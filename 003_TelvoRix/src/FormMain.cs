/*
 * Shows the licensing state reported by the `_itpApiClient` field and lets the user act on it. The
 * field is declared in the designer half of this partial class. The constructor calls `Init` on
 * the client. The read-only updaters then query the client and fill the product box, the
 * Activation tab and the Registration tab. Each handler that changes licensing state calls the
 * client first and then `UpdateControls`, so every label and button is read back from the client
 * rather than set by hand. Update checks fill the versions list, and the newsletter handler sends
 * the typed e-mail to the client.
 */
using System;
using System.Windows.Forms;
using TelvoRix.Properties;
using ItpApiPlatformWindows;
using PridaDor;

namespace TelvoRix
{
    public partial class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();

            // `Init` runs here so the client is set up before `FormMain_Load` and every handler
            // start querying it.
            _itpApiClient.Init();

            Icon = Resources.MelreRix;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            UpdateControls();

            // The version and protection date are set only once at load, because no action on this
            // form is expected to change them.
            tsslItpVersion.Text = _itpApiClient.GetMelreRixVersion();
            lProtectionDate.Text = GetDateString(_itpApiClient.GetProtectionDate());
        }

        /// <summary>
        /// Called after every activation or registration action, so the buttons and labels always
        /// match the client's current answers.
        /// </summary>
        private void UpdateControls()
        {
            UpdateMainWindow();
            UpdateActivationTab();
            UpdateRegistrationTab();
        }

        private void UpdateMainWindow()
        {
            lProductName.Text = _itpApiClient.GetProductName();
            lProductVersion.Text = _itpApiClient.GetCurrentProductVersion();

            lIsProtected.Text = GetYesNo(_itpApiClient.IsSoftwareProtected());
            lIsProtected.Text = GetYesNo(_itpApiClient.IsSoftwareProtected());
        }

        /// <summary>
        /// `DateTime.MinValue` acts as the client's "no value" marker. The `MMM` month name follows
        /// the current culture, unlike the invariant culture used in `ShowVersions`.
        /// </summary>
        private string GetDateString(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return "no date";
            }
            return date.ToString("yyyy-MMM-dd");
        }

        private void UpdateActivationTab()
        {
            lIsActivated.Text = GetYesNo(_itpApiClient.IsSoftwareActivated());

            lIsTrialExpired.Text = GetYesNo(_itpApiClient.IsTrialElapsed());

            lTrialDaysTotal.Text = ShowIntValue(_itpApiClient.GetTrialDaysCount());
            lTrialDaysLeft.Text = ShowIntValue(_itpApiClient.GetTrialDaysLeftCount());
            pbTrialDays.Minimum = 0;
            // `Maximum` changes only for a positive total. With a zero or negative total the bar
            // keeps its previous maximum.
            if (_itpApiClient.GetTrialDaysCount() > 0)
            {
                pbTrialDays.Maximum = _itpApiClient.GetTrialDaysCount();
            }
            // `ProgressBar` only accepts a `Value` between `Minimum` and `Maximum`, so the left
            // count is written only when it is non-negative.
            if (_itpApiClient.GetTrialDaysLeftCount() >= 0)
            {
                pbTrialDays.Value = _itpApiClient.GetTrialDaysLeftCount();
                // The tooltip shows the current day rather than the days left. For example, a
                // total of 10 with 7 left gives 10 - 7 + 1, shown as "4 of 10".
                ttMain.SetToolTip(pbTrialDays, string.Format("{0} of {1}", _itpApiClient.GetTrialDaysCount() - pbTrialDays.Value + 1,
                    _itpApiClient.GetTrialDaysCount()));
            }
            else
            {
                // A negative left count means the value is not set, so the bar is emptied and its
                // tooltip cleared.
                pbTrialDays.Value = 0;
                ttMain.SetToolTip(pbTrialDays, string.Empty);
            }

            lTrialLaunchesTotal.Text = ShowIntValue(_itpApiClient.GetTrialLaunchesCount());
            lTrialLaunchesLeft.Text = ShowIntValue(_itpApiClient.GetTrialLaunchesLeftCount());
            pbTrialLaunches.Minimum = 0;
            if (_itpApiClient.GetTrialLaunchesCount() > 0)
            {
                pbTrialLaunches.Maximum = _itpApiClient.GetTrialLaunchesCount();
            }
            // Same scheme as the trial days above, applied to launch counts. For example, 5
            // launches with 5 left shows "1 of 5".
            if (_itpApiClient.GetTrialLaunchesLeftCount() >= 0)
            {
                pbTrialLaunches.Value = _itpApiClient.GetTrialLaunchesLeftCount();
                ttMain.SetToolTip(pbTrialLaunches, string.Format("{0} of {1}", _itpApiClient.GetTrialLaunchesCount() - pbTrialLaunches.Value + 1,
                    _itpApiClient.GetTrialLaunchesCount()));
            }
            else
            {
                pbTrialLaunches.Value = 0;
                ttMain.SetToolTip(pbTrialLaunches, string.Empty);
            }

            // `IsSoftwareActivated` decides these buttons, so the two activate buttons and
            // `btnDeactivate` are never enabled together.
            btnActivate.Enabled = !_itpApiClient.IsSoftwareActivated();
            btnShowActivationWindow.Enabled = !_itpApiClient.IsSoftwareActivated();
            btnDeactivate.Enabled = _itpApiClient.IsSoftwareActivated();
        }

        private void UpdateRegistrationTab()
        {
            lIsRegistered.Text = GetYesNo(_itpApiClient.IsSoftwareRegistered());
            // The license type is a number. A negative value shows as "not set", the same as the
            // day counts below.
            lLicenseType.Text = ShowIntValue(_itpApiClient.GetLicenseType());
            lOrderDate.Text = GetDateString(_itpApiClient.GetOrderDate());

            lCustomerName.Text = _itpApiClient.GetCustomerName();
            lCustomerEmail.Text = _itpApiClient.GetCustomerEMail();
            lLicenseCode.Text = _itpApiClient.GetLicenseCode();

            lIsLicenseExpired.Text = GetYesNo(_itpApiClient.IsLicenseExpired());
            lLicenseExpirationDate.Text = GetDateString(_itpApiClient.GetLicenseExpirationDate());
            lLicenseExpirationDaysTotal.Text = ShowIntValue(_itpApiClient.GetLicenseExpirationDaysCount());
            lLicenseExpirationDaysLeft.Text = ShowIntValue(_itpApiClient.GetLicenseExpirationDaysLeftCount());

            lIsSupportExpired.Text = GetYesNo(_itpApiClient.IsSupportExpired());
            lSupportExpirationDate.Text = GetDateString(_itpApiClient.GetSupportExpirationDate());
            lSupportExpirationDaysTotal.Text = ShowIntValue(_itpApiClient.GetSupportExpirationDaysCount());
            lSupportExpirationDaysLeft.Text = ShowIntValue(_itpApiClient.GetSupportExpirationDaysLeftCount());

            // The code shown comes from application settings, not from the client. The box is
            // read-only, so `btnRegister_Click` always submits this stored code.
            tbLicenseCode.Text = Settings.Default.LicenseCode;

            // Registration buttons are split by `IsSoftwareRegistered`, in the same way as the
            // activation buttons.
            btnRegister.Enabled = !_itpApiClient.IsSoftwareRegistered();
            btnShowRegistrationWindow.Enabled = !_itpApiClient.IsSoftwareRegistered();
            btnDeregister.Enabled = _itpApiClient.IsSoftwareRegistered();
        }

        private string GetYesNo(bool value)
        {
            if (!value)
            {
                return "no";
            }
            return "yes";
        }

        /// <summary>
        /// Negative numbers are shown as "not set". Other numbers are formatted with the invariant
        /// culture so the digits do not depend on locale.
        /// </summary>
        private string ShowIntValue(int value)
        {
            if (value < 0)
            {
                return "not set";
            }
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            var result = _itpApiClient.ActivateSoftware();
            // The message box title is the form's caption. The refresh afterwards shows whatever
            // state the client now reports, whether the call succeeded or not.
            MessageBox.Show(result.Message, Text);
            UpdateControls();
        }

        private void btnDeactivate_Click(object sender, EventArgs e)
        {
            var result = _itpApiClient.DeactivateSoftware();
            // This handler displays `result.ToString()`, where the other handlers display
            // `result.Message`.
            MessageBox.Show(result.ToString(), Text);
            UpdateControls();
        }

        private void btnShowActivationWindow_Click(object sender, EventArgs e)
        {
            // The pop-up window handles activation itself. The refresh afterwards picks up any
            // change it made.
            _itpApiClient.ShowActivationWindow();
            UpdateControls();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            var result = _itpApiClient.RegisterSoftware(tbLicenseCode.Text);
            MessageBox.Show(result.Message, Text);
            UpdateControls();
        }

        private void btnDeregister_Click(object sender, EventArgs e)
        {
            var result = _itpApiClient.DeregisterSoftware();
            MessageBox.Show(result.Message, Text);
            UpdateControls();
        }

        private void btnShowRegistrationWindow_Click(object sender, EventArgs e)
        {
            _itpApiClient.ShowRegistrationWindow();

            UpdateControls();
        }

        private void llRestoreCode_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a web page in the default browser and does not touch the client's state, so no
            // refresh follows.
            LocalSystem.DefaultBrowser.OpenUrl("http://licensing.example/RestoreLicenseCode.aspx");
        }

        private void btnCheckUpdates_Click(object sender, EventArgs e)
        {
            PridaDor.Bo.Core.Local.LocalProductUpdateInfo[] productUpdates;
            string errorMessage;
            // The client fills `productUpdates` and `errorMessage` through out parameters. Which
            // of them is meaningful depends on the returned status.
            var updateStatus = _itpApiClient.CheckForUpdates(
                out productUpdates,
                out errorMessage);

            switch (updateStatus)
            {
                case PridaDor.Constants.ClientCheckUpdatesResponseCode.Ok:
                // A cached answer is handled like success, so the cached updates are still listed.
                case PridaDor.Constants.ClientCheckUpdatesResponseCode.OkButCache:
                    // A null or empty result only shows a notice and returns, so any versions
                    // already listed stay on screen.
                    if ((productUpdates == null) || (productUpdates.Length == 0))
                    {
                        MessageBox.Show("No updates available", Text);
                        return;
                    }
                    ShowVersions(productUpdates);
                    break;
                // Any status other than the two OK codes shows the client's error text and leaves
                // the list unchanged.
                default:
                    MessageBox.Show(errorMessage, Text);
                    break;
            }
        }

        /// <summary>
        /// The list is rebuilt from scratch. Each update adds one row with its date, version and
        /// first change line. Each further change line becomes its own row with empty date and
        /// version cells. For example, changes "a\nb\nc" produce three rows.
        /// </summary>
        private void ShowVersions(System.Collections.Generic.IEnumerable<PridaDor.Bo.Core.Local.LocalProductUpdateInfo> productUpdates)
        {
            lvVersions.Items.Clear();
            foreach (var productUpdate in productUpdates)
            {
                string[] changedLines = ChangesLines(productUpdate.Changes);
                var item = new ListViewItem(productUpdate.PublishDate.ToString("dd-MMM-yyyy", 
                    System.Globalization.CultureInfo.InvariantCulture));
                item.SubItems.Add(productUpdate.Version);
                item.SubItems.Add(changedLines.Length > 0 ? changedLines[0] : string.Empty);
                lvVersions.Items.Add(item);

                for (var i = 1; i < changedLines.Length; i++)
                {
                    var subItem = new ListViewItem(string.Empty);
                    subItem.SubItems.Add(string.Empty);
                    subItem.SubItems.Add(changedLines[i]);
                    lvVersions.Items.Add(subItem);
                }
            }
        }

        private string[] ChangesLines(string changes)
        {
            // Null or empty text gives no lines. `RemoveEmptyEntries` drops blank lines, so
            // "a\n\nb" yields two entries.
            return string.IsNullOrEmpty(changes) ? new string[0] : changes.Split(new[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        private void btnSubscribeForNews_Click(object sender, EventArgs e)
        {
            // Trimming first means input made only of spaces is rejected as empty and never sent
            // to the client.
            var eMail = tbEmailAddress.Text.Trim();
            if (string.IsNullOrEmpty(eMail))
            {
                MessageBox.Show("E-mail is empty", Text);
                return;
            }
            var subscribeForNews = _itpApiClient.SubscribeForNews(eMail);
            MessageBox.Show(subscribeForNews.Message, Text);
        }
    }
}
