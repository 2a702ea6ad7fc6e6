/*
 * Windows implementation of the ItpClient hooks: virtual machine detection, default protection
 * options, launch-based and day-based registration reminders, popups, platform bindings and
 * console switches. Init and InitAsync first check each support module in the working folder.
 * Where a CRC is recorded, a CRC16 of the file's SHA-256 digest must match it. A failed check
 * exits the process before the base initialization runs. Reminder state goes through LaunchTracker
 * and LocalRegistrationNotifyByDaysService, and CreatePlatformBindings caches the first bindings
 * it builds.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using PridaDor;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services;
using ItpWindows.Forms;
using ItpWindows.Services;
using ItpWindows.Services.Local;

namespace ItpWindows {
    public partial class ItpClientWindows : ItpClient {
        /// <summary>
        /// A single hasher is shared by every ComputeFileHash call, across all instances.
        /// </summary>
        private static readonly SHA256Managed _sha256Managed = new();
        private static readonly EnvironmentService _environmentService = new();
        /// <summary>
        /// Filled by the first successful CreatePlatformBindings call and returned by every later
        /// one.
        /// </summary>
        private PlatformBindings _bindings;
        /// <summary>
        /// The folder against which CheckSupportModules resolves module file names.
        /// </summary>
        private string _workingFolder;

        public ItpClientWindows(string workingFolder) {
            SetWorkingFolder(workingFolder);
        }

        protected string WorkingFolder => _workingFolder;

        private void SetWorkingFolder(string value) {
            _workingFolder = value;
        }


        public override bool IsVirtualMachine() {
            return _environmentService.IsVirtual();
        }

        public void InitAsync() {
            // Module checks run before the base initialization, so a missing or altered module
            // ends the process before the base class starts. Init below uses the same order.
            CheckSupportModules();
            DeleteUntrustedZoneInformation();
            base.InitAsync();
        }

        public void Init() {
            CheckSupportModules();
            DeleteUntrustedZoneInformation();
            base.Init();
        }

        protected override ProjectOptionsManualProtection CreateDefault() {
            return ProjectOptionsService.CreateDefault(PlatformType.WindowsDesktop, ProtectionScheme.NonProgrammableProtectionArmorite);
        }

        protected override bool IsRegistrationNotificationByLaunchesRequired(Guid projectVersionId, int launchInterval) {
            return LaunchTracker.ShouldRun(projectVersionId, launchInterval);
        }

        protected override void IncreaseLaunchInRegistry(Guid projectVersion) {
            LaunchTracker.IncrementLaunchCount(projectVersion);
        }

        protected override void SaveRegistrationNotificationDateInRegistry(Guid projectVersion) {
            LocalRegistrationNotifyByDaysService.SaveNotificationDateInRegistry(projectVersion);
        }

        protected override bool IsRegistrationNotificationByDaysRequired(Guid projectVersionId, int dayInterval) {
            return LocalRegistrationNotifyByDaysService.IsNotificationRequired(projectVersionId, dayInterval);
        }

        public void CheckSupportModules() {
            var modules = GetSupportModules();
            var errorBuilder = new StringBuilder();

            foreach (var module in modules) {
                // IndexOf <= 0 means the decoded marker is absent or sits at position 0. Only
                // those modules must exist on disk; the rest skip the existence test.
                if (module.Filename.IndexOf(Strings.Decode(-1776056963), StringComparison.InvariantCultureIgnoreCase) <= 0) {
                    if (!File.Exists(Path.Combine(WorkingFolder, module.Filename))) {
                        errorBuilder.AppendLine(module.Filename);
                    }
                }
            }

            // Any missing file ends the process with exit code 0 before any hashing is done.
            if (errorBuilder.Length > 0) {
                Environment.Exit(0);
            }

            foreach (var module in modules) {
                // A recorded Crc of 0 disables the check for that module. The CRC16 is computed
                // over the 32-byte SHA-256 digest, not over the file's bytes.
                if (module.Crc != 0) {
                    var actualCrc = Crc16.Calculate(ComputeFileHash(Path.Combine(WorkingFolder, module.Filename)));
                    if (module.Crc != actualCrc) {
                        errorBuilder.AppendLine(module.Filename);
                    }
                }
            }

            // errorBuilder is still empty when this pass starts, because the first pass would
            // otherwise have exited. Any line in it here therefore comes from a CRC mismatch.
            if (errorBuilder.Length > 0) {
                Environment.Exit(0);
            }
        }

        private static byte[] ComputeFileHash(string filename) {
            // Returns null for a missing file. The CRC pass can reach this for modules that
            // skipped the existence test.
            if (!File.Exists(filename))
                return null;

            // The whole file is read into memory before it is hashed.
            var file = File.ReadAllBytes(filename);
            return _sha256Managed.ComputeHash(file);
        }

        protected override void ShowPopup(PopupType popupType) {
            // RunAsync followed by Wait blocks the caller until the popup thread ends.
            var popupThread = new PopupThread(PlatformType, popupType, ProjectVersionId, this);
            popupThread.RunAsync();
            popupThread.Wait();
        }

        protected override PlatformBindings CreatePlatformBindings(PlatformType platformType) {
            // The cache is returned first, so platformType is ignored after the first successful
            // call. An unsupported type throws only while nothing is cached.
            if (_bindings != null)
                return _bindings;

            switch (platformType) {
                case PlatformType.WindowsDesktop: {
                    _bindings = PlatformBindingFactory.CreateHardwareBindings();
                    break;
                }

                case PlatformType.WindowsUser: {
                    _bindings = PlatformBindingFactory.CreateUserBindings();
                    break;
                }

                case PlatformType.WindowsU3: {
                    _bindings = PlatformBindingFactory.CreateDriveBindings();
                    break;
                }

                default:
                    throw new ArgumentOutOfRangeException(nameof(platformType));
            }

            return _bindings;
        }

        protected override PlatformBindings[] GetPlatformsToUnbindPopup(PlatformBindings[] assignedPlatforms) {
            // The form is disposed after the dialog. Any result other than OK unbinds nothing.
            using var formAssignedPlatforms = new FormAssignedPlatforms(assignedPlatforms, PopupsSettings.UseTopMostFlag);
            if (formAssignedPlatforms.ShowDialog() != DialogResult.OK)
                return new PlatformBindings[0];
            return formAssignedPlatforms.GetPlatformsToUnbind();
        }

        private void WriteCommandLineError(string errorMessage) {
            Console.WriteLine("Invalid command line:{0}", errorMessage);
        }

        /// <summary>
        /// Returns true when a switch was handled. Returns false when no known switch is present or
        /// none of the branches below matches.
        /// </summary>
        protected override bool ProcessCommandLine() {
            var commandLineArgumentsParser = new CommandLineArgs();

            if (!commandLineArgumentsParser.HasKnownSwitch()) {
                return false;
            }

            // AttachConsole(-1) attaches to the parent process's console, so the Console.WriteLine
            // output reaches the terminal that launched this process.
            Kernel32Native.AttachConsole(-1);

            // Switches are tried in a fixed order: activate, register, renew, version. The first
            // match is handled and the rest are ignored.
            if (commandLineArgumentsParser.IsActivateSwitch()) {
                var response = ActivateSoftware();
                if (response.ResponseCode == ClientActivationResponseCode.Ok) {
                    Console.WriteLine("Registration success.");
                } else {
                    WriteCommandLineError(response.ToString());
                }

                return true;
            }

            if (commandLineArgumentsParser.TryGetRegister(out var registerCode)) {
                var response = RegisterSoftware(registerCode);
                if (response.ResponseCode == ClientRegistrationResponseCode.Ok) {
                    Console.WriteLine("Registration success.");
                } else {
                    // Registration failures print response.Message, while activation and renewal
                    // failures print the whole response through ToString.
                    WriteCommandLineError(response.Message);
                }

                return true;
            }

            // registerCode is reused as the second out variable, so the value TryGetRegister left
            // in it is overwritten.
            if (commandLineArgumentsParser.TryGetRenew(out var renewKey, out registerCode)) {
                var response = RenewLicenseCode(renewKey, registerCode);
                if (response.ResponseCode == ClientRenewalResponseCode.Ok) {
                    Console.WriteLine("Registration success.");
                } else {
                    WriteCommandLineError(response.ToString());
                }

                return true;
            }

            if (commandLineArgumentsParser.IsVersionSwitch()) {
                Console.WriteLine(ItpVersionInfo);
                return true;
            }


            // A known switch that no branch handles returns false after the console has already
            // been attached.
            return false;
        }
    }
}
