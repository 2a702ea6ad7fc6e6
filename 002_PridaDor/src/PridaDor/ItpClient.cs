using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Local.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Exceptions;
using PridaDor.Services;
using PridaDor.Services.Local;
using PridaDor.Services.Threads;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security;
using System.Text;
using LocalActivation = PridaDor.Bo.Core.Local.LocalActivation;

// ReSharper disable once CheckNamespace

namespace PridaDor
{
    /// <summary>
    /// ItpClient API
    /// </summary>
    public abstract class ItpClient
    {
      
        #region Private fields and properties

        /// <summary>
        /// Cached proxy settings. GetProxySettings fills this on first use from the proxy file, and
        /// SetProxy replaces it after saving.
        /// </summary>
        private ProxySettings _proxySettings;        
        /// <summary>
        /// Runs InitIntellicode. Its IsBusy flag is what keeps InitAsync from queuing a second
        /// start-up run.
        /// </summary>
        private readonly BackgroundThread _initializeCallbackThread = new BackgroundThread();
        private readonly BackgroundThread _initializeThread = new BackgroundThread();
        /// <summary>
        /// Runs the StartupTrial reminder loop; StartRegistrationThread checks IsBusy so only one
        /// loop runs at a time.
        /// </summary>
        private readonly BackgroundThread _registrationThread = new BackgroundThread();
        /// <summary>
        /// Current trial activation, or null when none is loaded. InitLocal loads it, and
        /// ActivateSoftware, UseActivationResponseCertificate and DeactivateSoftware replace or
        /// clear it.
        /// </summary>
        private LocalActivation _activation;        
        /// <summary>
        /// Current registration, or null when none is loaded. It is loaded from the license file,
        /// replaced by the registration commands and LicenseStateManager, and cleared by
        /// DeregisterSoftware.
        /// </summary>
        private LocalRegistration _registration;
        private ProjectOptionsManualProtection _projectOptions;
        /// <summary>
        /// NTP client created lazily by CreateNtpTimeClient and reused for every later server-time
        /// lookup.
        /// </summary>
        private NtpTimeClient _ntpTimeClient;

       /// <summary>
       /// Start-up progress. WaitForInitializationStatus compares values with &lt;, so it relies on
       /// the declared order Standby, Running, Checked, Finish.
       /// </summary>
       private InitializationState _initializeStatus = InitializationState.Standby;

        #endregion

        #region Public properties

        /// <summary>
        /// Consulted by InitIntellicode only when the project's blocking settings ask for virtual
        /// machine detection; a true result ends the process.
        /// </summary>
        public abstract bool IsVirtualMachine();

        /// <inheritdoc/>
        public PopupsSettingsV2 PopupsSettings => _projectOptions.PopupsSettingsV2;

        /// <inheritdoc/>
        public Guid ProjectId => _projectOptions.ProjectId;

        /// <summary>
        /// ProjectVersion Id
        /// </summary>
        protected Guid ProjectVersionId => _projectOptions.Version;

        /// <summary>
        /// Platform type - Android or Windows Desktop
        /// </summary>
        protected PlatformType PlatformType => _projectOptions.PlatformType;

        /// <inheritdoc/>
        public string ItpVersionInfo => _projectOptions.Watermark;

        #endregion

        #region Constructor

        protected ItpClient()
        {
        }

        #endregion

        #region Protected methods

        protected abstract ProjectOptionsManualProtection CreateDefault();

       

        /// <summary>
        /// Used by ShowRegistration in ShowOnEachLaunchX mode with the configured launch interval.
        /// IncreaseLaunchInRegistry is called after it on every such launch.
        /// </summary>
        protected abstract bool IsRegistrationNotificationByLaunchesRequired(Guid projectVersionId, int launchInterval);

        protected abstract void IncreaseLaunchInRegistry(Guid projectVersion);

        /// <summary>
        /// Used by ShowRegistration in ShowOnEachDayX mode. When it returns true,
        /// SaveRegistrationNotificationDateInRegistry records the date before the window opens.
        /// </summary>
        protected abstract bool IsRegistrationNotificationByDaysRequired(Guid projectVersionId,
            int dayInterval);

        protected abstract void SaveRegistrationNotificationDateInRegistry(Guid projectVersion);

        /// <summary>
        /// Host-specific display of activation, registration or renewal windows, selected by
        /// PopupType.
        /// </summary>
        protected abstract void ShowPopup(PopupType popupType);

        #endregion

        #region Private methods

        /// <summary>
        /// Loads project options and then the local state files. A failure while reading settings
        /// is swallowed, leaving _projectOptions as it was; InitLocal then returns early if it is
        /// still null.
        /// </summary>
        private void InitializeOptions()
        {
            try
            {
                _projectOptions = ProjectOptionsService.ReadFromSettings();
            }
            catch (Exception)
            {
            }

            this.InitLocal();
        }
        #endregion

        [SuppressMessage("ReSharper", "FunctionComplexityOverflow")]
        private void InitIntellicode()
        {
            if (_initializeStatus != InitializationState.Standby)
            {
                return;
            }

            _initializeStatus = InitializationState.Running;

            InitializeOptions();

            // The virtual machine check runs only when the project enables that blocking. Status
            // is set to Finish before Environment.Exit so waiters never see an unfinished state.
            if (_projectOptions.ProtectionBlockings.InsideVirtualMachineDetected)
            {
                if (IsVirtualMachine())
                {
                    _initializeStatus = InitializationState.Finish;
                    Environment.Exit(0);
                    return;
                }
            }


            // From here on, every method that waits for Checked returns immediately, including the
            // calls made below on this thread.
            _initializeStatus = InitializationState.Checked;

            // A true result from the subclass's command-line handling means the run was only for
            // that command, so the process exits without further checks.
            if (ProcessCommandLine())
            {
                _initializeStatus = InitializationState.Finish;
                Environment.Exit(0);
                return;
            }

            // LicenseStateManager may produce a registration from pending registration or renewal
            // data. A successful renewal runs second, so its registration wins over the first.
            var licenseStateManager = new LicenseStateManager(_projectOptions, GetProxySettings());
            licenseStateManager.Initialize();

            LocalRegistration registration;
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            if (licenseStateManager.TryRegister(platformBindings, out registration))
            {
                _registration = registration;
            }
            if (licenseStateManager.TryRegisterRenewals(platformBindings, out registration))
            {
                _registration = registration;
            }

            // Popups come before validation, so the user sees activation or registration prompts
            // based on the locally loaded state.
            ShowActivationOnLaunch();
            ShowRegistration();

            if (IsSoftwareRegistered())
            {
                // Only the listed failure codes stop the process. Codes such as Ok,
                // AlreadyValidated, FeatureIsDisabled or WrongRequest fall out of the switch and
                // start-up finishes normally.
                switch (ValidateLicense())
                {
                    case ClientLicenseValidationResponseCode.CannotValidate:
                        // ClientLicenseValidationResponseCode.CannotValidate comes in the next cases:
                        //  - product seems to be unregistered
                        //  - error on the server
                        //  - error during validation
                        // so, some factors can be the right ones and in this case we need to allow the application to work.
                        if (_registration.LicenseInfo.WorkIfValidationBlocked)
                        {
                            break;
                        }
                        _initializeStatus = InitializationState.Finish;
                        Environment.Exit(0);
                        break;
                    case ClientLicenseValidationResponseCode.ProjectIsBlocked:
                    case ClientLicenseValidationResponseCode.LicenseIsNotAvailable:
                    case ClientLicenseValidationResponseCode.LicenseIsBlocked:
                    case ClientLicenseValidationResponseCode.LicenseIsExpired:
                    case ClientLicenseValidationResponseCode.SupportIsExpired:
                    case ClientLicenseValidationResponseCode.HardwareIsNotAssigned:
                        _initializeStatus = InitializationState.Finish;
                        Environment.Exit(0);
                        break;
                }
            }
            else
            {
                // Unregistered copies get the background loop that reopens the registration window
                // every ten minutes once the trial has elapsed.
                StartRegistrationThread();
            }
            _initializeStatus = InitializationState.Finish;
        }

        /// <summary>
        /// Show registration window periodically, but only when trial has elapsed
        /// </summary>
        private void StartupTrial()
        {
            while (true)
            {
                if (IsSoftwareRegistered())
                {
                    return;
                }
                if (IsTrialElapsed())
                {
                    ShowRegistrationWindow();
                }
                // 600000 ms is ten minutes between checks.
                BackgroundThread.Sleep(_registrationThread, 600000);
            }
        }


        #region Public methods

        /// <inheritdoc/>
        public ProxySettings GetProxySettings()
        {
            if (_proxySettings != null)
            {
                return _proxySettings;
            }

            var folder = FoldersService.CreateProxyFolder(_projectOptions.PlatformType);
            var path = Path.Combine(folder, FileNames.GetProxyFileName());

            var proxyService = new ProxySettingsService();
            _proxySettings = proxyService.Load(path);
            return _proxySettings;
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Reads the local state files, all encrypted with the project's symmetric key. It seeds
        /// the connection link file if absent, loads the trial activation when a trial is
        /// configured, and loads the registration when a license file exists. With no options
        /// loaded it does nothing.
        /// </summary>
        private void InitLocal()
        {
            if (_projectOptions == null)
            {
                return;
            }

            var symmetricKey = KeyFactory.ReadSymmetricKey(_projectOptions.AesEncryptionKey);

            var connectionLinkStore = new ConnectionLinkStore(_projectOptions.PlatformType, _projectOptions.Version);
            // The connection links are written only when the file is missing, so an existing file
            // is never overwritten from the embedded options.
            if (!connectionLinkStore.FileExists())
            {
                connectionLinkStore.SaveWithEncryption(symmetricKey, KeyFactory.ReadLinks(_projectOptions.RemoteServices));
            }

            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);

            // The activation file is read only for projects with a trial, so _activation stays
            // null otherwise and IsSoftwareActivated reports false.
            if (_projectOptions.TrialPeriod.Enabled)
            {
                var activationStore = new ActivationStore(_projectOptions.PlatformType, _projectOptions.Version);
                // Each initialization with a launch limit counts as one launch. The counter is
                // incremented and saved before any trial check. For example, a stored 2 becomes 3
                // on this start.
                if (activationStore.FileExists() && activationStore.LoadActivation(symmetricKey, projectBindings, out _activation) && _activation.UseLaunchesLimit)
                {
                    _activation.Launches++;
                    activationStore.SaveActivation(symmetricKey, _activation);
                }
            }

            var licenseChecker = new LicenseChecker(_projectOptions.PlatformType, _projectOptions.Version);
            if (licenseChecker.FileExists())
            {
                // The loaded registration is checked against the current platform bindings; the
                // boolean result is not used, so _registration holds whatever LoadRegistration
                // outputs.
                licenseChecker.LoadRegistration(symmetricKey, projectBindings, out _registration);
            }
        }

        #endregion

        #region When Virtual Machine is enabled, code protection and Init methods.
        /// <summary>
        /// Synchronous call of Asynchronous method and wait until the operation is done. Wrapper procedure is done to prevent direct call of InitAsync method by third party code.
        /// </summary>
        protected virtual void Init()
        {
            InitAsync();
            WaitForInit();
        }

        /// <summary>
        /// Main wrapper procedure is done to prevent direct call of INIT method by third party code.
        /// </summary>
        protected virtual void InitAsync()
        {
            if (_initializeCallbackThread.IsBusy)
            {
                return;
            }

            _initializeCallbackThread.RunAsync(InitIntellicode);
        }

        #region Private methods

        /// <summary>
        /// Starts the StartupTrial loop unless it is already running.
        /// </summary>
        private void StartRegistrationThread()
        {
            if (_registrationThread.IsBusy)
            {
                return;
            }

            _registrationThread.RunAsync(StartupTrial);
        }

        #endregion

        #endregion

        protected abstract PlatformBindings CreatePlatformBindings(PlatformType platformType);

        /// <summary>
        /// Receives the bindings already assigned to the license when the computer limit is reached
        /// and returns those the user chose to release. An empty array means no unbinding takes
        /// place.
        /// </summary>
        protected abstract PlatformBindings[] GetPlatformsToUnbindPopup(PlatformBindings[] assignedPlatforms);

        #region Private methods

        /// <summary>
        /// Blocks until the whole start-up sequence, including popups and license validation, has
        /// finished.
        /// </summary>
        public void WaitForInit()
        {
            WaitForInitializationStatus(InitializationState.Finish);
        }

        /// <summary>
        /// Polls every 100 ms until the status reaches the requested stage. When called before any
        /// start it triggers InitAsync, so the first public query starts initialization lazily.
        /// </summary>
        private void WaitForInitializationStatus(InitializationState initializationStatus)
        {
            if (_initializeStatus == InitializationState.Standby)
            {
                InitAsync();
            }
            while (_initializeStatus < initializationStatus)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion

        #region Public getters

        /// <inheritdoc/>
        public int GetTrialUnitsCount(Dimension dimension)
        {
            WaitForInitializationStatus(InitializationState.Checked);
            if (IsSoftwareActivated() == false)
            {
                return -1;
            }
            if (IsSoftwareRegistered() == true)
            {
                return -1;
            }
            var minutes = (long)(_activation.AllowedEndDate - _activation.AllowedStartDate).TotalMinutes;
            return (int)ConvertTimePeriodTo(minutes, dimension);
        }

        /// <inheritdoc/>
        public int GetTrialUnitsLeftCount(Dimension dimension)
        {
            WaitForInitializationStatus(InitializationState.Checked);
            if (IsSoftwareActivated() == false)
            {
                return -1;
            }
            if (IsSoftwareRegistered() == true)
            {
                return -1;
            }

            var dateUtc = DateTime.UtcNow;
            // A local clock before the start date also yields -1, so setting the clock back does
            // not extend the trial.
            if (CheckDateRanges(dateUtc, _activation.AllowedStartDate, _activation.AllowedEndDate))
            {
                return -1;
            }

            // The network time is a second opinion only; the remaining time below is still
            // computed from the local clock.
            var dateFromServer = GetCurrentDateTimeUtc();
            if (CheckDateRanges(dateFromServer, _activation.AllowedStartDate, _activation.AllowedEndDate))
            {
                return -1;
            }

            // Truncated toward zero by the integer conversions. For example, 2 days 3 hours left
            // is 3060 minutes, which is 2 in Days, and 1439 minutes left is 0 in Days.
            var minutes = (long)(_activation.AllowedEndDate - dateUtc).TotalMinutes;
            return (int)ConvertTimePeriodTo(minutes, dimension);
        }

        /// <summary>
        /// Returns true when the date lies outside the range. Both bounds are inclusive, so a date
        /// equal to the start or end counts as inside.
        /// </summary>
        private bool CheckDateRanges(DateTime date, DateTime startLocalDateRange, DateTime endLocalDateRange)
        {
            if (date < startLocalDateRange)
            {
                return true;
            }
            if (date > endLocalDateRange)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns network UTC time, or the local UTC time if the NTP request throws. When offline,
        /// the second range check therefore repeats the local one.
        /// </summary>
        private DateTime GetCurrentDateTimeUtc()
        {
            var ntpTimeClient = CreateNtpTimeClient();
            try
            {
                return ntpTimeClient.GetNetworkTime();
            }
            catch (Exception)
            {
                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Creates the NTP client once, with its server setting read from a Base64-encoded resource
        /// string decoded with Encoding.Default.
        /// </summary>
        private NtpTimeClient CreateNtpTimeClient()
        {
            if (_ntpTimeClient != null)
            {
                return _ntpTimeClient;
            }

            var decodedContent = Encoding.Default.GetString(Convert.FromBase64String(ResourceCache.GetString(656751513)));
            _ntpTimeClient = new NtpTimeClient(decodedContent);
            return _ntpTimeClient;
        }

        /// <inheritdoc/>
        public bool IsTrialEnabled()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.TrialPeriod.Enabled;
        }

        /// <inheritdoc/>
        public int GetTrialDaysCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return GetTrialUnitsCount(Dimension.Days);
        }

        /// <inheritdoc/>
        public int GetTrialDaysLeftCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return GetTrialUnitsLeftCount(Dimension.Days);
        }

        /// <inheritdoc/>
        public int GetTrialLaunchesCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareActivated() == false)
            {
                return -1;
            }

            if (_activation.UseLaunchesLimit == false)
            {
                return -1;
            }
            if (IsSoftwareRegistered() == true)
            {
                return -1;
            }

            return _activation.LaunchesMax;
        }

        /// <inheritdoc/>
        public bool IsTrialLaunchesLimit()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareActivated() == false)
            {
                return false;
            }

            return _activation.UseLaunchesLimit;
        }

        /// <inheritdoc/>
        public int GetTrialLaunchesLeftCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareActivated() == false)
            {
                return -1;
            }
            if (_activation.UseLaunchesLimit == false)
            {
                return -1;
            }
            if (IsSoftwareRegistered() == true)
            {
                return -1;
            }

            return _activation.LaunchesMax - (_activation.Launches - 1);
        }

        /// <inheritdoc/>
        public long GetActivationTrialMinutesTotal()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_projectOptions.TrialPeriod.Enabled == false)
            {
                return 0;
            }

            return _projectOptions.TrialPeriod.TrialMinutes;
        }

        /// <inheritdoc/>
        public bool IsTrialElapsed()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareActivated() == false)
            {
                return true;
            }
            if (_activation.UseLaunchesLimit)
            {
                if (GetTrialLaunchesLeftCount() <= 0)
                {
                    return true;
                }
            }
            if (GetTrialUnitsLeftCount(Dimension.Minutes) <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts minutes with integer division, using 30-day months. For 43200 minutes this
        /// gives 720 hours, 30 days or 1 month. Unknown dimensions give 0.
        /// </summary>
        private long ConvertTimePeriodTo(long minutes, Dimension dimension)
        {
            switch (dimension)
            {
                case Dimension.Minutes:
                    return minutes;
                case Dimension.Hours:
                    return minutes / 60;
                case Dimension.Days:
                    return minutes / 60 / 24;
                case Dimension.Months:
                    return minutes / 60 / 24 / 30;
                default:
                    return 0;
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public bool IsSoftwareRegistered()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return false;
            }
            if (_registration.LicenseInfo == null)
            {
                return false;
            }

            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.Ok
                || _registration.ClientResponseCode == ClientRegistrationResponseCode.LicenseIsExpired
                || _registration.ClientResponseCode == ClientRegistrationResponseCode.SupportIsExpired
                || _registration.ClientResponseCode == ClientRegistrationResponseCode.LicenseIsBlocked)
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public bool IsComputerLimit()
        {
            if (_registration == null)
            {
                return false;
            }

            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.ComputersLimit)
            {
                return true;
            }
            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.ComputersLimitUnbindAllowed)
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public bool IsSoftwareActivated()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_activation == null)
            {
                return false;
            }

            if (_activation.ClientResponseCode != ClientActivationResponseCode.Ok && _activation.ClientResponseCode != ClientActivationResponseCode.TrialIsExpired)
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc/>
        public bool IsLicenseBlocked()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareRegistered() == false)
            {
                return false;
            }

            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.LicenseIsBlocked)
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public bool IsLicenseExpired()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return false;
            }
            if (_registration.LicenseInfo == null)
            {
                return false;
            }
            if (_registration.LicenseInfo.LicenseExpiresOnDate == null)
            {
                return false;
            }
            if (GetLicenseExpirationDaysLeftCount() < 0)
            {
                return true;
            }
            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.LicenseIsExpired)
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public bool IsMobile()
        {
            var platformType = GetPlatformTypeFromCurrentEnvironment();
            if (platformType == PlatformType.MobileAndroid)
            {
                return true;
            }
            return false;
        }
        private PlatformType GetPlatformTypeFromCurrentEnvironment()
        {
            var dictionary = Environment.GetEnvironmentVariables();
            if (dictionary.Contains(ResourceCache.GetString(656751610)))
            {
                return PlatformType.MobileAndroid;
            }

            return PlatformType.WindowsDesktop;
        }

        /// <inheritdoc/>
        public bool IsSupportExpired()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return false;
            }
            if (_registration.LicenseInfo == null)
            {
                return false;
            }
            if (_registration.LicenseInfo.SupportExpiresOnDate == null)
            {
                return false;
            }
            if (GetSupportExpirationDaysLeftCount() <= 0)
            {
                return true;
            }
            if (_registration.ClientResponseCode == ClientRegistrationResponseCode.SupportIsExpired)
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public bool IsActivationRequired()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.TrialPeriod.Enabled;
        }

        /// <inheritdoc/>
        public ActivationResponse ActivateSoftware()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsActivationRequired() == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.NotRequired);
            }
            if (IsSoftwareActivated())
            {
                return new ActivationResponse(ClientActivationResponseCode.AlreadyActivated);
            }

            var activationService = new ActivationService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            try
            {
                _activation = activationService.Activate(projectBindings);
            }
            catch (MelreRixException exception)
            {
                return new ActivationResponse(ClientActivationResponseCode.CannotActivate,  exception.Message);
            }

            if (_activation == null)
            {
                return new ActivationResponse(ClientActivationResponseCode.CannotActivate);
            }
            if (_activation.ClientResponseCode != ClientActivationResponseCode.Ok)
            {
                return new ActivationResponse(_activation.ClientResponseCode, _activation.Message);
            }

            return new ActivationResponse(ClientActivationResponseCode.Ok);
        }

        /// <summary>
        /// Online and semi-online projects check order codes with OrderCodeValidation. Any other
        /// scheme checks the code as an activation key.
        /// </summary>
        private bool IsOrderCodeValidByProtectionScheme(ProtectionScheme protectionScheme, string licenseCode)
        {
            if (protectionScheme == ProtectionScheme.Online || protectionScheme == ProtectionScheme.SemiOnline)
            {
                return OrderCodeValidation.VerifyCode(licenseCode);
            }

            return ActivationKeyValidator.IsValidActivationKey(licenseCode);
        }

        /// <summary>
        /// Same split as the license check, but for other schemes the renewal code goes through
        /// IsValidActivationCode.
        /// </summary>
        private bool IsRenewalCodeValidByProtectionScheme(ProtectionScheme protectionScheme, string renewalCode)
        {
            if (protectionScheme == ProtectionScheme.Online || protectionScheme == ProtectionScheme.SemiOnline)
            {
                return OrderCodeValidation.VerifyCode(renewalCode);
            }

            return ActivationKeyValidator.IsValidActivationCode(renewalCode);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public RegistrationResponse RegisterSoftware(string licenseCode)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            ClientRegistrationResponseCode result;
            LocalUnbindManyHardware unbindResponse;
            var registrationClient = new RegistrationClient();
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            try
            {
                result = registrationClient.Register(_projectOptions, GetProxySettings(), licenseCode, platformBindings, out _registration);
            }
            catch (MelreRixException exception)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.CannotRegister, exception.Message);
            }

            // At the computer limit with unbinding allowed, the user picks bindings to release. If
            // they are released without a CannotDeregister or WrongRequest result, registration is
            // tried once more and its result is returned.
            if (result == ClientRegistrationResponseCode.ComputersLimitUnbindAllowed)
            {
                var platformsBindingsToUnbind = GetPlatformsToUnbindPopup(_registration.AssignedPlatformsBindings);
                if (platformsBindingsToUnbind.Length == 0)
                {
                    return new RegistrationResponse(result);
                }
                var hardwareUnbinder = new HardwareUnbinder(_projectOptions, GetProxySettings());
                try
                {
                    unbindResponse = hardwareUnbinder.UnbindMany(licenseCode, platformsBindingsToUnbind);
                }
                catch (MelreRixException exception)
                {
                    return new RegistrationResponse(ClientRegistrationResponseCode.CannotUnbind, exception.Message);
                }
                if (unbindResponse == null)
                {
                    return new RegistrationResponse(ClientRegistrationResponseCode.CannotDeregister);
                }

                LocalUnbindHardwareResult unbindResult;
                // The first unbind result carrying one of these two failure codes supplies the
                // message. The returned code stays ComputersLimitUnbindAllowed.
                if (TryGetUnbindHardwareResult(unbindResponse.UnbindResults, ClientDeregisterSoftwareResponseCode.CannotDeregister, out unbindResult) || TryGetUnbindHardwareResult(unbindResponse.UnbindResults, ClientDeregisterSoftwareResponseCode.WrongRequest, out unbindResult))
                    return new RegistrationResponse(result, unbindResult.Message);

                // repeat

                try
                {
                    result = registrationClient.Register(_projectOptions, GetProxySettings(), licenseCode, platformBindings, out _registration);
                }
                catch (MelreRixException exception)
                {
                    return new RegistrationResponse(ClientRegistrationResponseCode.CannotRegister, exception.Message);
                }
            }
            if (result == ClientRegistrationResponseCode.Ok)
            {
                KeyHelper.SaveGuidKey(_projectOptions.ProjectId, licenseCode);
            }
            return new RegistrationResponse(result);
        }

        /// <summary>
        /// Returns the first result with the requested code and its value, or false with null
        /// output when none matches or the sequence is empty.
        /// </summary>
        private static bool TryGetUnbindHardwareResult(IEnumerable<LocalUnbindHardwareResult> unbindResults, ClientDeregisterSoftwareResponseCode deregisterResponseCode, out LocalUnbindHardwareResult localUnbindHardwareResult)
        {
            localUnbindHardwareResult = null;
            foreach (var candidate in unbindResults)
            {
                if (candidate.ResponseCode == deregisterResponseCode)
                {
                    localUnbindHardwareResult = candidate;
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public ClientDeactivateSoftwareResponseCode DeactivateSoftware()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            var activationStore = new ActivationStore(_projectOptions.PlatformType, _projectOptions.Version);
            if (activationStore.FileExists() == false)
            {
                return ClientDeactivateSoftwareResponseCode.NotActivated;
            }

            if (activationStore.DeleteFile() == false)
            {
                return ClientDeactivateSoftwareResponseCode.CannotDeactivate;
            }
            _activation = null;
            return ClientDeactivateSoftwareResponseCode.Ok;
        }

        /// <inheritdoc/>
        public DeregisterResponse DeregisterSoftware()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            LocalRegistration localRegistration;
            var aesEncryptionKey = KeyFactory.ReadSymmetricKey(_projectOptions.AesEncryptionKey);
            var licenseChecker = new LicenseChecker(_projectOptions.PlatformType, _projectOptions.Version);
            if (licenseChecker.FileExists() == false)
            {
                return new DeregisterResponse(ClientDeregisterSoftwareResponseCode.LicenseNotFound);
            }
            // The registration is loaded with null bindings here, unlike InitLocal, which passes
            // the current platform bindings.
            if (licenseChecker.LoadRegistration(aesEncryptionKey, null, out localRegistration) == false)
            {
                return new DeregisterResponse(ClientDeregisterSoftwareResponseCode.LicenseNotFound);
            }
            if (localRegistration.LicenseInfo == null)
            {
                return new DeregisterResponse(ClientDeregisterSoftwareResponseCode.LicenseNotFound);
            }

            var hardwareUnbinder = new HardwareUnbinder(_projectOptions, GetProxySettings());
            var localUnbindManyHardware = hardwareUnbinder.UnbindMany(localRegistration.LicenseInfo.LicenseCode, new[] { localRegistration.CurrentBindings });
            if (localUnbindManyHardware == null)
            {
                return new DeregisterResponse(ClientDeregisterSoftwareResponseCode.CannotDeregister);
            }

            LocalUnbindHardwareResult localUnbindHardwareResult;
            if (TryGetUnbindHardwareResult(localUnbindManyHardware.UnbindResults, ClientDeregisterSoftwareResponseCode.CannotDeregister, out localUnbindHardwareResult) || TryGetUnbindHardwareResult(localUnbindManyHardware.UnbindResults, ClientDeregisterSoftwareResponseCode.WrongRequest, out localUnbindHardwareResult))
                return new DeregisterResponse(localUnbindHardwareResult.ResponseCode, localUnbindHardwareResult.Message);


            licenseChecker.DeleteFile();
            var inPlaceCodesStore = new InPlaceCodesStore(_projectOptions.PlatformType, _projectOptions.Version);
            inPlaceCodesStore.DeleteFile();
            _registration = null;
            return new DeregisterResponse(ClientDeregisterSoftwareResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public RenewLicenseResponse RenewLicenseCode(string renewalCode, string licenseCode)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (!IsRenewalCodeValidByProtectionScheme(_projectOptions.ProtectionScheme, renewalCode))
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongRenewalCode);
            }
            if (!IsOrderCodeValidByProtectionScheme(_projectOptions.ProtectionScheme, licenseCode))
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongLicenseCode);
            }

            var renewalService = new RenewalService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var localRenewal = renewalService.Renew(renewalCode, licenseCode, projectBindings);
            if (localRenewal == null)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.CannotRenew);
            }
            if (localRenewal.ClientResponseCode != ClientRenewalResponseCode.Ok)
            {
                // When the server gives no message, the name of the response code is used as the
                // message text.
                return new RenewLicenseResponse(localRenewal.ClientResponseCode, string.IsNullOrEmpty(localRenewal.Message) ? localRenewal.ClientResponseCode.ToString() : localRenewal.Message);
            }

            // Writes into the loaded registration, so a registration must exist whenever a renewal
            // succeeds.
            _registration.LicenseInfo = localRenewal.LicenseInfo;

            var licenseChecker = new LicenseChecker(_projectOptions.PlatformType, _projectOptions.Version);
            var aesEncryptionKey = KeyFactory.ReadSymmetricKey(_projectOptions.AesEncryptionKey);
            licenseChecker.SaveRegistration(aesEncryptionKey, _registration);
            return new RenewLicenseResponse(ClientRenewalResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public SubscribeForNewsResponse SubscribeForNews(string emailAddress)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (!TextValidation.IsEmailValid(emailAddress))
            {
                return new SubscribeForNewsResponse(ClientSubscribeForNewsResponseCode.WrongEmail);
            }
            var newsSubscriber = new NewsSubscriber(_projectOptions, GetProxySettings());
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var localSubscribeForNews = newsSubscriber.SubscribeForNews(emailAddress, platformBindings);
            if (localSubscribeForNews == null)
            {
                return new SubscribeForNewsResponse(ClientSubscribeForNewsResponseCode.CannotSubscribe);
            }

            if (localSubscribeForNews.ClientResponseCode != ClientSubscribeForNewsResponseCode.Ok)
            {
                return new SubscribeForNewsResponse(localSubscribeForNews.ClientResponseCode, localSubscribeForNews.Message);
            }
            return new SubscribeForNewsResponse(ClientSubscribeForNewsResponseCode.Ok);
        }

        /// <summary>
        /// Validates the license with the server at most once per LicenseValidationDays. It returns
        /// AlreadyValidated while the last stored validation is still fresh, and otherwise calls
        /// the server, stores the new result and adopts the returned license info.
        /// </summary>
        private ClientLicenseValidationResponseCode ValidateLicense()
        {
            if (!IsSoftwareRegistered())
            {
                return ClientLicenseValidationResponseCode.LicenseIsNotAvailable;
            }
            if (_registration.LicenseInfo == null)
            {
                return ClientLicenseValidationResponseCode.WrongRequest;
            }
            if (!_registration.LicenseInfo.UseLicenseValidation)
            {
                return ClientLicenseValidationResponseCode.FeatureIsDisabled;
            }

            var aesEncryptionKey = KeyFactory.ReadSymmetricKey(_projectOptions.AesEncryptionKey);
            var validationStore = new LicenseValidationStore(_projectOptions.PlatformType, _projectOptions.Version);
            LocalLicenseValidation lastLicenseValidation;
            if (validationStore.FileExists())
            {
                validationStore.LoadLicenseValidation(aesEncryptionKey, out lastLicenseValidation);
                if(lastLicenseValidation != null)
                {
                    // With 7 validation days and a last validation at day D, any current time from
                    // D up to just before D+7 skips the server. A clock before D, or at or after
                    // D+7, forces a new validation. A value of 0 or less validates on every start.
                    if (_registration.LicenseInfo.LicenseValidationDays > 0)
                    {
                        var nextValidationDate = lastLicenseValidation.Date.AddDays(_registration.LicenseInfo.LicenseValidationDays);
                        var currentValidationDate = lastLicenseValidation.Date;
                        if (DateTime.UtcNow < nextValidationDate)
                        {
                            if (DateTime.UtcNow >= currentValidationDate)
                            {
                                return ClientLicenseValidationResponseCode.AlreadyValidated;
                            }
                        }
                    }
                }
            }

            var licenseValidationService = new LicenseValidationService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            // A null response maps to CannotValidate, which InitIntellicode tolerates only when
            // WorkIfValidationBlocked is set.
            lastLicenseValidation = licenseValidationService.Validate(_registration.LicenseInfo.LicenseCode, projectBindings);
            if (lastLicenseValidation == null)
            {
                return ClientLicenseValidationResponseCode.CannotValidate;
            }
            validationStore.SaveLicenseValidation(aesEncryptionKey, lastLicenseValidation);
            _registration.LicenseInfo = lastLicenseValidation.LicenseInfo;
            return lastLicenseValidation.ClientResponseCode;
        }
        #endregion

        #region getters
        /// <inheritdoc/>
        public int GetLicenseType()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareRegistered()==false)
            {
                return -1;
            }
            if (_registration.LicenseInfo == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo.LicenseType == null)
            {
                return -1;
            }
            return _registration.LicenseInfo.LicenseType.TypeId;
        }

        /// <inheritdoc/>
        public string GetLastUsedLicenseCode()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (KeyHelper.TryGetGuidKey(_projectOptions.ProjectId, out var licenseCode))
            {
                return licenseCode;
            }
            return string.Empty;
        }

        /// <inheritdoc/>
        public DateTime GetOrderDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.OrderInfo == null)
            {
                return DateTime.MinValue;
            }
            return _registration.OrderInfo.OrderDate;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public DateTime GetCurrentActivationDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareActivated() == false)
            {
                return DateTime.MinValue;
            }
            return _activation.AllowedStartDate;
        }

        /// <inheritdoc/>
        public DateTime GetCurrentRegistrationDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return DateTime.MinValue;
            }
            return _registration.Date;
        }

        /// <inheritdoc/>
        public DateTime GetFirstRegistrationDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.LicenseInfo == null)
            {
                return DateTime.MinValue;
            }
            return _registration.LicenseInfo.FirstRegistrationDate;
        }

        /// <inheritdoc/>
        public DateTime GetLicenseExpirationDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.LicenseInfo == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.LicenseInfo.LicenseExpiresOnDate == null)
            {
                return DateTime.MinValue;
            }
            return (DateTime)_registration.LicenseInfo.LicenseExpiresOnDate;
        }

        /// <inheritdoc/>
        public DateTime GetProtectionDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.Date;
        }

        /// <inheritdoc/>
        public DateTime GetSupportExpirationDate()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.LicenseInfo == null)
            {
                return DateTime.MinValue;
            }
            if (_registration.LicenseInfo.SupportExpiresOnDate == null)
            {
                return DateTime.MinValue;
            }
            return (DateTime)_registration.LicenseInfo.SupportExpiresOnDate;
        }

        /// <inheritdoc/>
        public string GetSupportExpirationProductVersion()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return string.Empty;
            }
            if (_registration.LicenseInfo == null || _registration.LicenseInfo.SupportExpiresByProductVersionExpiresOn == null)
            {
                return string.Empty;
            }
            return _registration.LicenseInfo.SupportExpiresByProductVersionExpiresOn.Version;
        }

        /// <inheritdoc/>
        public string GetCurrentProductVersion()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_projectOptions.PublicProductVersion == null)
            {
                return string.Empty;
            }
            return _projectOptions.PublicProductVersion.Version;
        }

        /// <inheritdoc/>
        public string GetCustomerName()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return string.Empty;
            }
            if (_registration.OrderInfo == null)
            {
                return string.Empty;
            }
            return _registration.OrderInfo.CustomerName;
        }

        /// <inheritdoc/>
        public string GetCustomerEMail()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return string.Empty;
            }
            if (_registration.OrderInfo == null)
            {
                return string.Empty;
            }

            return _registration.OrderInfo.CustomerEmail;
        }

        /// <inheritdoc/>
        public int GetLicenseExpirationDaysCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo.LicenseExpiresOnDate == null)
            {
                return -1;
            }
            return (int)(_registration.LicenseInfo.LicenseExpiresOnDate.Value - _registration.LicenseInfo.FirstRegistrationDate).TotalDays;
        }

        /// <inheritdoc/>
        public int GetLicenseExpirationDaysLeftCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo.LicenseExpiresOnDate == null)
            {
                return -1;
            }
            var now = DateTime.UtcNow;
            return (int)(_registration.LicenseInfo.LicenseExpiresOnDate.Value - now).TotalDays;
        }

        /// <inheritdoc/>
        public int GetSupportExpirationDaysCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo.SupportExpiresOnDate == null)
            {
                return -1;
            }
            return (int)(_registration.LicenseInfo.SupportExpiresOnDate.Value - _registration.LicenseInfo.FirstRegistrationDate).TotalDays;
        }

        /// <inheritdoc/>
        public int GetSupportExpirationDaysLeftCount()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo == null)
            {
                return -1;
            }
            if (_registration.LicenseInfo.SupportExpiresOnDate == null)
            {
                return -1;
            }
            var now = DateTime.UtcNow;
            return (int)(_registration.LicenseInfo.SupportExpiresOnDate.Value - now).TotalDays;
        }

        /// <inheritdoc/>
        public string GetRenewalPurchaseLink()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_projectOptions.ProtectionScheme == ProtectionScheme.Online || _projectOptions.ProtectionScheme == ProtectionScheme.SemiOnline)
            {
                return PopupsSettings.Purchases.Renewals;
            }
            if (_projectOptions.ProtectionScheme == ProtectionScheme.Offline)
            {
                return PopupsSettings.Purchases.OfflineRenewals;
            }
            return PopupsSettings.Purchases.Renewals;
        }

        /// <inheritdoc/>
        public string GetBuyNowLink()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_projectOptions.ProtectionScheme == ProtectionScheme.Online || _projectOptions.ProtectionScheme == ProtectionScheme.SemiOnline)
            {
                return PopupsSettings.Purchases.Licenses;
            }
            if (_projectOptions.ProtectionScheme == ProtectionScheme.Offline)
            {
                return PopupsSettings.Purchases.OfflineLicenses;
            }
            return PopupsSettings.Purchases.Licenses;
        }

        /// <inheritdoc/>
        public string GetProductName()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.ProductName;
        }

        /// <inheritdoc/>
        public string GetProjectName()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.ProjectName;
        }

        /// <inheritdoc/>
        public string GetLicenseCode()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (_registration == null)
            {
                return string.Empty;
            }
            if (_registration.LicenseInfo == null)
            {
                return string.Empty;
            }
            return _registration.LicenseInfo.LicenseCode;
        }

        /// <inheritdoc/>
        public string GetMelreRixVersion()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.Watermark;
        }
        #endregion

        #region methods

        #region Certificate

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ActivationResponse CreateActivationRequestCertificate(string filePathName)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsActivationRequired() == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.NotRequired);
            }
            if (IsSoftwareActivated())
            {
                return new ActivationResponse(ClientActivationResponseCode.AlreadyActivated);
            }
            var activationService = new ActivationService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var request = activationService.CreateActivationRequest(projectBindings);
            if (CertificateFile.TryWriteAllBytes(filePathName, request) == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.CannotCreateCertificate);
            }
            return new ActivationResponse(ClientActivationResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ActivationResponse UseActivationResponseCertificate(string filePathName)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsActivationRequired() == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.NotRequired);
            }
            if (IsSoftwareActivated())
            {
                return new ActivationResponse(ClientActivationResponseCode.AlreadyActivated);
            }
            if (File.Exists(filePathName) == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.WrongRequest);
            }
            byte[] responseBytes;
            if (CertificateFile.TryReadAllBytes(filePathName, out responseBytes) == false)
            {
                return new ActivationResponse(ClientActivationResponseCode.WrongRequest);
            }
            var activationService = new ActivationService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            _activation = activationService.HandleActivationResponse(responseBytes, projectBindings);
            if (_activation == null)
            {
                return new ActivationResponse(ClientActivationResponseCode.CannotActivate);
            }
            if (_activation.ClientResponseCode != ClientActivationResponseCode.Ok)
            {
                return new ActivationResponse(_activation.ClientResponseCode, _activation.Message);
            }
            return new ActivationResponse(ClientActivationResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public RegistrationResponse CreateRegistrationRequestCertificate(string filePathName, string licenseCode)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (!OrderCodeValidation.VerifyCode(licenseCode))
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.WrongLicenseCode);
            }
            var registrationCertificateService = new RegistrationCertificateService(_projectOptions, GetProxySettings());
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var request = registrationCertificateService.CreateRequest(licenseCode, platformBindings);
            if (CertificateFile.TryWriteAllBytes(filePathName, request) == false)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.CannotCreateCertificate);
            }
            KeyHelper.SaveGuidKey(_projectOptions.ProjectId, licenseCode);
            return new RegistrationResponse(ClientRegistrationResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public RegistrationResponse UseRegistrationResponseCertificate(string filePathName)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (File.Exists(filePathName) == false)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.WrongRequest);
            }
            byte[] responseBytes;
            if (CertificateFile.TryReadAllBytes(filePathName, out responseBytes) == false)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.WrongRequest);
            }
            var registrationCertificateService = new RegistrationCertificateService(_projectOptions, GetProxySettings());
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            _registration = registrationCertificateService.UseResponse(responseBytes, platformBindings);
            if (_registration == null)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.CannotRegister);
            }
            if (_registration.ClientResponseCode != ClientRegistrationResponseCode.Ok)
            {
                return new RegistrationResponse(ClientRegistrationResponseCode.CannotRegister, _registration.Message);
            }
            return new RegistrationResponse(ClientRegistrationResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public RenewLicenseResponse CreateRenewalRequestCertificate(string filePathName, string renewalCode, string licenseCode)
        {
            WaitForInitializationStatus(InitializationState.Checked);
            if (!OrderCodeValidation.VerifyCode(licenseCode))
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongLicenseCode);
            }
            if (!OrderCodeValidation.VerifyCode(renewalCode))
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongRenewalCode);
            }
            var renewalService = new RenewalService(_projectOptions, GetProxySettings());
            var projectBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var request = renewalService.CreateRenewalRequest(licenseCode, renewalCode, projectBindings);
            if (CertificateFile.TryWriteAllBytes(filePathName, request) == false)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.CannotCreateCertificate);
            }
            return new RenewLicenseResponse(ClientRenewalResponseCode.Ok);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public RenewLicenseResponse UseRenewalResponseCertificate(string filePathName)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (File.Exists(filePathName) == false)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongRequest);
            }
            byte[] responseBytes;
            if (CertificateFile.TryReadAllBytes(filePathName, out responseBytes) == false)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.WrongRequest);
            }
            var renewalService = new RenewalService(_projectOptions, GetProxySettings());
            var platformBindings = CreatePlatformBindings(_projectOptions.PlatformType);
            var localRenewal = renewalService.ParseRenewalResponse(responseBytes, platformBindings);
            if (localRenewal == null)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.CannotRenew);
            }
            if (localRenewal.ClientResponseCode != ClientRenewalResponseCode.Ok)
            {
                return new RenewLicenseResponse(ClientRenewalResponseCode.CannotRenew, localRenewal.Message);
            }

            // Only the in-memory registration is updated here; nothing in this method writes the
            // license file. A registration must already be loaded.
            _registration.LicenseInfo = localRenewal.LicenseInfo;
            return new RenewLicenseResponse(ClientRenewalResponseCode.Ok);
        }
        #endregion

        #region Commands

        /// <inheritdoc/>
        public ActivationResponse ShowActivationWindow()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            if (IsSoftwareRegistered())
            {
                return new ActivationResponse(ClientActivationResponseCode.AlreadyRegistered, ResourceCache.GetString(656751575));
            }
            if (IsSoftwareActivated())
            {
                return new ActivationResponse(ClientActivationResponseCode.AlreadyActivated, ResourceCache.GetString(656751374));
            }
            ShowPopup(PopupType.TrialActivationDirectly);
            return new ActivationResponse(ClientActivationResponseCode.Ok);
        }

        #endregion

        #region Windows

        /// <summary>
        /// Start-up activation prompt. It is shown only for an unactivated, unregistered copy of a
        /// trial project whose popup settings ask for it on launch.
        /// </summary>
        private void ShowActivationOnLaunch()
        {
            if (IsSoftwareActivated())
            {
                return;
            }
            if (IsSoftwareRegistered())
            {
                return;
            }
            if (!_projectOptions.TrialPeriod.Enabled)
            {
                return;
            }
            if (PopupsSettings.ShowActivationType == ShowActivationPopupType.DoNotShow)
            {
                return;
            }
            if (PopupsSettings.ShowActivationType == ShowActivationPopupType.ShowOnLaunch)
            {
                ShowActivationWindow();
            }
        }

        /// <summary>
        /// Start-up registration prompt, checked in order. It shows for retail copies without a
        /// trial, then for elapsed trials, then for registered copies whose license is expired,
        /// support-expired or blocked. Only a running trial reaches the periodic modes in the
        /// switch.
        /// </summary>
        private void ShowRegistration()
        {
            if (PopupsSettings.ShowRegistrationType == ShowRegistrationPopupType.DoNotShow)
            {
                return;
            }
            if (!IsTrialEnabled() && !IsSoftwareRegistered())
            {
                ShowRegistrationWindow();
                return;
            }
            if (IsTrialElapsed() && !IsSoftwareRegistered())
            {
                ShowRegistrationWindow();
                return;
            }
            if (IsSoftwareRegistered())
            {
                if (IsLicenseExpired() || IsSupportExpired() || IsLicenseBlocked())
                {
                    ShowRegistrationWindow();
                    return;
                }
                return;
            }
            switch (PopupsSettings.ShowRegistrationType)
            {
                // In this mode nothing happens during the trial; the StartupTrial loop handles the
                // prompt after it ends.
                case ShowRegistrationPopupType.ShowWhenTrialIsFinished:
                    break;
                case ShowRegistrationPopupType.ShowOnEachLaunchX:
                    {
                        // These modes read ShowRegistrationTypeValue.Value, so the setting must
                        // hold a value; .Value on an empty nullable throws
                        // InvalidOperationException.
                        if (IsRegistrationNotificationByLaunchesRequired(_projectOptions.Version, _projectOptions.PopupsSettingsV2.ShowRegistrationTypeValue.Value))
                        {
                            ShowRegistrationWindow();
                        }
                        // The launch counter is increased on every launch in this mode, whether or
                        // not the window was shown.
                        IncreaseLaunchInRegistry(_projectOptions.Version);
                        break;
                    }
                case ShowRegistrationPopupType.ShowOnEachDayX:
                    if (IsRegistrationNotificationByDaysRequired(_projectOptions.Version, _projectOptions.PopupsSettingsV2.ShowRegistrationTypeValue.Value))
                    {
                        // The date is saved before showing the window, so it is recorded even if
                        // the popup call does not return normally.
                        SaveRegistrationNotificationDateInRegistry(_projectOptions.Version);
                        ShowRegistrationWindow();
                        break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <inheritdoc/>
        public void ShowRegistrationWindow()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            ShowPopup(IsTrialEnabled() ? PopupType.TrialRegistrationDirectly : PopupType.RetailRegistrationDirectly);
        }

        /// <inheritdoc/>
        public void ShowRenewalWindow()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            ShowPopup(PopupType.LicenseRenewalDirectly);
        }
        #endregion

        #region Reactive methods

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ClientCheckUpdatesResponseCode CheckForUpdates(out LocalProductUpdateInfo[] productUpdates, out string responseMessage)
        {
            WaitForInitializationStatus(InitializationState.Checked);

            productUpdates = null;
            var productUpdateChecker = new ProductUpdateChecker(_projectOptions, GetProxySettings());
            var localProductUpdates = productUpdateChecker.CheckForUpdates();
            if (localProductUpdates == null)
            {
                responseMessage = ResourceCache.GetString(656751466);
                return ClientCheckUpdatesResponseCode.CannotCheck;
            }
            if (localProductUpdates.ClientResponseCode != ClientCheckUpdatesResponseCode.Ok && localProductUpdates.ClientResponseCode != ClientCheckUpdatesResponseCode.OkButCache)
            {
                responseMessage = localProductUpdates.Message;
                return localProductUpdates.ClientResponseCode;
            }

            productUpdates = ConvertToLocalProductUpdateInfos(localProductUpdates.ProductUpdateInfos);
            if (productUpdates == null)
            {
                responseMessage = ResourceCache.GetString(656751425);
                return ClientCheckUpdatesResponseCode.WrongRequest;
            }

            foreach (var productUpdateInfo in productUpdates)
            {
                // Change notes are HTML-encoded before being returned to the caller.
                productUpdateInfo.Changes = HtmlEncoder.Encode(productUpdateInfo.Changes);
            }

            responseMessage = localProductUpdates.Message;
            return localProductUpdates.ClientResponseCode;
        }

        /// <summary>
        /// Copies each server update into the local type, mapping DatePublished to PublishDate. A
        /// null input gives null and an empty array gives an empty array.
        /// </summary>
        private static LocalProductUpdateInfo[] ConvertToLocalProductUpdateInfos(ProductUpdateInfo[] productUpdatesInfos)
        {
            if (productUpdatesInfos == null)
            {
                return null;
            }
            var productUpdateInfos = new LocalProductUpdateInfo[productUpdatesInfos.Length];
            for (var index = 0; index < productUpdateInfos.Length; index++)
            {
                var localProductUpdateInfo = new LocalProductUpdateInfo
                {
                    Changes = productUpdatesInfos[index].Changes,
                    DownloadLink = productUpdatesInfos[index].DownloadLink,
                    PublishDate = productUpdatesInfos[index].DatePublished,
                    Version = productUpdatesInfos[index].Version
                };

                productUpdateInfos[index] = localProductUpdateInfo;
            }

            return productUpdateInfos;
        }
        #endregion

        #region WhenCheckSumIsChanged
        /// <summary>
        /// Returns the project's setting for blocking when the checksum has changed; no checksum is
        /// computed here.
        /// </summary>
        public bool DoBlockWhenChecksumChanged()
        {
            WaitForInitializationStatus(InitializationState.Checked);

            return _projectOptions.ProtectionBlockings.ChecksumChanged;
        }

        #endregion WhenCheckSumIsChanged

        /// <inheritdoc/>
        public void SetProxy(ProxySettings proxySettings)
        {
            var folder = FoldersService.CreateProxyFolder(_projectOptions.PlatformType);
            var path = Path.Combine(folder, FileNames.GetProxyFileName());

            var proxyService = new ProxySettingsService();
            proxyService.Save(path, proxySettings);

            _proxySettings = proxySettings;
        }

        #endregion

        /// <inheritdoc/>
        public bool IsSoftwareProtected()
        {
            return true;
        }

        /// <summary>
        /// Returning true makes InitIntellicode end the process right after the virtual machine
        /// check.
        /// </summary>
        protected abstract bool ProcessCommandLine();
    }
}
