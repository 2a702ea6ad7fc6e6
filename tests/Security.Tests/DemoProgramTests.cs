using System;
using System.Reflection;
using System.Windows.Forms;
using PridaDor.Bo.Core.Local;
using PridaDor.Constants;
using PridaDor.Services.Local;
using TelvoRix;
using Xunit;

/// <summary>
/// The demo program's window, as a user starts it with the stand-in running.
/// </summary>
[Collection("StandIn")]
public class DemoProgramTests : IDisposable
{
    /// <summary>
    /// Demo.Clean runs after every test as well as inside Open, so data one test leaves behind
    /// never reaches the next.
    /// </summary>
    public void Dispose()
    {
        Demo.Clean();
    }

    /// <summary>
    /// A renamed control makes GetField return null, and the test then fails with a
    /// NullReferenceException instead of a clear assertion.
    /// </summary>
    private static T Field<T>(FormMain form, string name)
    {
        return (T)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    /// <summary>
    /// Calls a handler with a null sender and empty arguments, as a click or load would, without
    /// showing the window.
    /// </summary>
    private static void Click(FormMain form, string handler)
    {
        typeof(FormMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
    }

    private static FormMain Open()
    {
        Demo.Clean();
        var form = new FormMain();
        // Building the form brings up the trial-registration popup; it is waited for and closed
        // before the load handler runs.
        Demo.Close(Demo.WaitForForm(PopupType.TrialRegistrationDirectly.ToString()));
        Click(form, "FormMain_Load");
        return form;
    }

    [Fact]
    public void WindowShowsTheProductAndTheTrialState()
    {
        using var form = Open();

        Assert.Equal("TelvoRix", Field<Label>(form, "lProductName").Text);
        Assert.Equal("1.2", Field<Label>(form, "lProductVersion").Text);
        Assert.Equal("yes", Field<Label>(form, "lIsProtected").Text);
        // Formatted with the same pattern the label uses, so the expected month name follows the
        // current culture.
        Assert.Equal(new DateTime(2026, 12, 1).ToString("yyyy-MMM-dd"), Field<Label>(form, "lProtectionDate").Text);
        Assert.Equal("MelreRix 4.6.0 demo", Field<ToolStripStatusLabel>(form, "tsslItpVersion").Text);
        Assert.Equal("not set", Field<Label>(form, "lTrialDaysLeft").Text);
        Assert.Equal("TELVORIX-SAMPLE-0001", Field<TextBox>(form, "tbLicenseCode").Text);
        Assert.StartsWith("Activation starts the trial.", Field<Label>(form, "label5").Text);

        // No browser is registered here, so the restore-code link opens nothing and shows no error.
        typeof(FormMain).GetMethod("llRestoreCode_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        Assert.False(LocalSystem.DefaultBrowser.OpenUrl("http://licensing.example/RestoreLicenseCode.aspx"));
    }

    [Fact]
    public void UpdatesTabListsOneRowPerChangeLineAlsoFromTheCache()
    {
        using var form = Open();
        var versions = Field<ListView>(form, "lvVersions");

        Click(form, "btnCheckUpdates_Click");
        // Five rows, one per change line: two for 1.2 and three for 1.3, so row 2 is the first 1.3
        // line.
        Assert.Equal(5, versions.Items.Count);
        Assert.Equal("1.3", versions.Items[2].SubItems[1].Text);
        Assert.Equal("Newsletter subscription", versions.Items[4].SubItems[2].Text);

        // After the list is emptied, a second check fills the same five rows again.
        versions.Items.Clear();
        Click(form, "btnCheckUpdates_Click");
        Assert.Equal(5, versions.Items.Count);
    }

    [Fact]
    public void OnlineJobsReportAFailureWhenNoServerAnswers()
    {
        var client = Demo.Start();
        var options = Demo.Options();
        // The only stored link is an address where no server answers, so every online job below
        // fails.
        new ConnectionLinkStore(options.PlatformType, options.Version).SaveWithEncryption(
            KeyFactory.ReadSymmetricKey(options.AesEncryptionKey), new[] { "http://127.0.0.1:9/itp/" });

        Assert.Equal(ClientActivationResponseCode.CannotActivate, client.ActivateSoftware().ResponseCode);
        Assert.Equal(ClientRegistrationResponseCode.CannotRegister, client.RegisterSoftware("TELVORIX-SAMPLE-0001").ResponseCode);
        Assert.Equal(ClientCheckUpdatesResponseCode.CannotCheck, client.CheckForUpdates(out _, out _));
        Assert.Equal(ClientSubscribeForNewsResponseCode.CannotSubscribe, client.SubscribeForNews("someone@example.com").ResponseCode);
    }

    [Fact]
    public void DeactivationWithoutATrialReportsNotActivated()
    {
        Assert.Equal(ClientDeactivateSoftwareResponseCode.NotActivated, Demo.Start().DeactivateSoftware());
    }
}
