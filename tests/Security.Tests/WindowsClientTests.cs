/*
 * Checks the parts of the Windows client that work locally: getters after start, popups and
 * dialogs, reminders, bindings and proxy settings. Blocking windows are opened on worker tasks and
 * closed from the test by their popup type name. Dialogs are built but never shown, and their
 * private handlers and helpers are reached by reflection. Reminder state is written to the current
 * user's registry and removed in finally. Dispose calls Demo.Clean after each test.
 */
using System;
using System.IO;
using System.Reflection;
using ItpWindows.Forms;
using ItpWindows.Services.Local;
using Microsoft.Win32;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Services;
using PridaDor.Services.Local;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PridaDor.Constants;
using Xunit;

[Collection("StandIn")]
public class WindowsClientTests : IDisposable
{
    public void Dispose()
    {
        Demo.Clean();
    }

    [Fact]
    public void StartReachesFinishAndTheGettersAnswer()
    {
        var client = Demo.Start();

        Assert.Equal("TelvoRix", client.GetProductName());
        Assert.Equal("1.2", client.GetCurrentProductVersion());
        Assert.Equal(new DateTime(2026, 12, 1), client.GetProtectionDate().Date);
        Assert.Equal("MelreRix 4.6.0 demo", client.GetMelreRixVersion());
        Assert.True(client.IsTrialEnabled());
        Assert.False(client.IsSoftwareActivated());
        Assert.False(client.IsSoftwareRegistered());
        // With trial enabled and nothing activated or registered, the days-left getter answers -1.
        Assert.Equal(-1, client.GetTrialDaysLeftCount());
    }

    [Fact]
    public void ActivationWindowOpensOnItsOwnThreadAndReturnsWhenClosed()
    {
        var client = Demo.Start();

        // ShowActivationWindow blocks until its form closes, so it runs on a worker task while the
        // test waits for the form and closes it.
        var shown = Task.Run(() => client.ShowActivationWindow());
        Demo.Close(Demo.WaitForForm(PopupType.TrialActivationDirectly.ToString()));

        // The 30-second bound fails the test instead of hanging if the window never returns;
        // closing the window is answered as Ok.
        Assert.True(shown.Wait(TimeSpan.FromSeconds(30)));
        Assert.Equal(ClientActivationResponseCode.Ok, shown.Result.ResponseCode);
    }

    [Fact]
    public void RegistrationAndRenewalWindowsOpenWithTheirPages()
    {
        var client = Demo.Start();

        var registration = Task.Run(() => client.ShowRegistrationWindow());
        Demo.Close(Demo.WaitForForm(PopupType.TrialRegistrationDirectly.ToString()));
        Assert.True(registration.Wait(TimeSpan.FromSeconds(30)));
        var renewal = Task.Run(() => client.ShowRenewalWindow());
        Demo.Close(Demo.WaitForForm(PopupType.LicenseRenewalDirectly.ToString()));
        Assert.True(renewal.Wait(TimeSpan.FromSeconds(30)));
    }

    [Fact]
    public void EveryPopupTypeHasItsPageBesideTheProgram()
    {
        var session = new PopupSession(Path.Combine(FoldersService.WorkingFolder, Folders.Popups.Root), Demo.Options().PopupsSettingsV2.DefaultLanguage);

        foreach (PopupType popupType in Enum.GetValues(typeof(PopupType)))
        {
            // Every popup type except All has a page file; All has none.
            Assert.Equal(popupType != PopupType.All, session.PopupFileExists(popupType));
        }
        // After switching to language 1049 there is no activation page, yet GetWindowSize still
        // gives a width of 284.
        session.SetLanguage("1049");
        Assert.False(session.PopupFileExists(PopupType.TrialActivationDirectly));
        Assert.Equal(284, session.GetWindowSize(PopupType.TrialActivationDirectly).Width);
    }

    [Fact]
    public void PopupLinksNameTheirEvent()
    {
        // GetEventId is private and static, so it is fetched by reflection.
        var getEventId = typeof(PopupForm).GetMethod("GetEventId", BindingFlags.NonPublic | BindingFlags.Static);

        // The event is the text between "$/$" and ".sprocket" in an itp link, with the scheme
        // matched in any case; a link with another scheme gives None.
        Assert.Equal("ID_ACTIVATE_SOFTWARE", getEventId.Invoke(null, new object[] { "itp:$/$ID_ACTIVATE_SOFTWARE.sprocket" }).ToString());
        Assert.Equal("ID_CLOSE_WINDOW", getEventId.Invoke(null, new object[] { "ITP:$/$ID_CLOSE_WINDOW.sprocket" }).ToString());
        Assert.Equal("None", getEventId.Invoke(null, new object[] { "https://example.com/ID_CLOSE_WINDOW.sprocket" }).ToString());
    }

    [Fact]
    public void RemindersByLaunchesAndByDaysFollowTheirIntervals()
    {
        // A new version GUID gives this run's notify value a name of its own.
        var version = Guid.NewGuid();
        // The launch count's key and value names are hidden strings, empty here, so the count
        // sits in the default value of the user's root key.
        Registry.CurrentUser.DeleteValue(string.Empty, false);
        try
        {
            // No stored count reads as the first launch.
            Assert.False(LaunchTracker.ShouldRun(version, 2));
            LaunchTracker.IncrementLaunchCount(version);
            // One counted launch makes interval 2 fire; two launches do not, while intervals 1 and
            // 3 do.
            Assert.True(LaunchTracker.ShouldRun(version, 2));
            LaunchTracker.IncrementLaunchCount(version);
            Assert.False(LaunchTracker.ShouldRun(version, 2));
            Assert.True(LaunchTracker.ShouldRun(version, 1));
            Assert.True(LaunchTracker.ShouldRun(version, 3));
            // Deleting the stored count returns the tracker to the first-launch state, where even
            // interval 3 does not fire.
            Assert.True(RegistryHelper.DeleteRegistryValue(Registry.CurrentUser, string.Empty, string.Empty));
            Assert.False(LaunchTracker.ShouldRun(version, 3));

            // With no saved date a notice is due; after saving, a one-day interval is not yet due
            // while zero days is.
            Assert.True(LocalRegistrationNotifyByDaysService.IsNotificationRequired(version, 1));
            LocalRegistrationNotifyByDaysService.SaveNotificationDateInRegistry(version);
            Assert.False(LocalRegistrationNotifyByDaysService.IsNotificationRequired(version, 1));
            Assert.True(LocalRegistrationNotifyByDaysService.IsNotificationRequired(version, 0));
        }
        finally
        {
            // Both values this test writes are removed: the launch count and the Notify value
            // named from the version and the working folder hash.
            Registry.CurrentUser.DeleteValue(string.Empty, false);
            Registry.CurrentUser.DeleteValue("Notify." + version.ToString("D") + "." + FoldersService.GetWorkingFolderHash(), false);
        }
    }

    [Fact]
    public void UnbindDialogListsTheMachinesAndReturnsTheTickedOnes()
    {
        var machines = new[] { PlatformBindingFactory.CreateHardwareBindings(), PlatformBindingFactory.CreateUserBindings() };
        using var form = new FormAssignedPlatforms(machines, false);
        // The dialog lists one item per machine in its single CheckedListBox, starting with the
        // hardware entry's computer name.
        var list = form.Controls.OfType<CheckedListBox>().Single();

        Assert.Equal(2, list.Items.Count);
        Assert.StartsWith("ComputerName: " + Environment.MachineName, list.Items[0].ToString());
        list.SetItemChecked(1, true);
        // GetPlatformsToUnbind returns the same objects that were ticked, not copies.
        Assert.Same(machines[1], form.GetPlatformsToUnbind().Single());
    }

    [Fact]
    public void BindingsAreTheSameOnEveryCallAndDifferByKind()
    {
        var hardware = PlatformBindingFactory.CreateHardwareBindings();
        var user = PlatformBindingFactory.CreateUserBindings();
        var drive = PlatformBindingFactory.CreateDriveBindings();

        // Hardware and drive bindings compare equal across calls; the user bindings' names match
        // the WindowsUser key list in order.
        Assert.Equal(hardware, PlatformBindingFactory.CreateHardwareBindings());
        Assert.Equal(drive, PlatformBindingFactory.CreateDriveBindings());
        Assert.Equal(new[] { PlatformType.WindowsDesktop, PlatformType.WindowsUser, PlatformType.WindowsU3 }, new[] { hardware.PlatformType, user.PlatformType, drive.PlatformType });
        Assert.Equal(PlatformBindingsProvider.GetKeysByPlatform(PlatformType.WindowsUser).BindingNames, user.BindingCodes.Select(code => code.Name));
        Assert.Equal(BindingKey.WindowsU3.DriveSerial, drive.BindingCodes[0].Name);
    }

    [Fact]
    public void ProxySettingsAreEditedInTheDialogAndKeptEncrypted()
    {
        var custom = new ProxySettings { ProxyType = ProxyType.Custom, Host = new ProxyHost { Address = "proxy.example", Port = 3128 }, UseAuthentication = true, Username = "user", Password = "secret" };
        // Runs the private Load handler and then ConfigureSettings, with a null sender and empty
        // args, so Proxy is filled without showing the dialog.
        static void LoadAndConfirm(FormProxySettings dialog)
        {
            foreach (var handler in new[] { "FormProxySettings_Load", "ConfigureSettings" })
            {
                typeof(FormProxySettings).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
            }
        }
        using var form = new FormProxySettings(custom);
        LoadAndConfirm(form);
        // Proxy is a new object built from the dialog, not the instance passed in.
        Assert.NotSame(custom, form.Proxy);
        Assert.Equal(ProxyType.Custom, form.Proxy.ProxyType);
        Assert.Equal("proxy.example", form.Proxy.Host.Address);
        Assert.Equal(3128, form.Proxy.Host.Port);
        // A five-digit port also comes back unchanged through the dialog.
        custom.Host.Port = 10080;
        using var highPort = new FormProxySettings(custom);
        LoadAndConfirm(highPort);
        Assert.Equal(10080, highPort.Proxy.Host.Port);

        var file = Path.GetTempFileName();
        try
        {
            // Saved to a temporary file and loaded back, the password is restored, yet its plain
            // text never appears in the file.
            Assert.True(new ProxySettingsService().Save(file, form.Proxy));
            var loaded = new ProxySettingsService().Load(file);
            Assert.Equal("secret", loaded.Password);
            Assert.Equal(3128, loaded.Host.Port);
            Assert.DoesNotContain("secret", File.ReadAllText(file));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
