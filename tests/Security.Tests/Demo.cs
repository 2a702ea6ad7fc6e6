using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PridaDor.Constants;
using ItpApiPlatformWindows;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services;
using PridaDor.Services.Local;

/// <summary>
/// The demo project as the program runs it, and the removal of what a test left in the user's
/// data folders.
/// </summary>
internal static class Demo
{
    public static ProjectOptionsManualProtection Options()
    {
        return ProjectOptionsService.ReadFromSettings();
    }

    /// <summary>
    /// A client started as FormMain starts it, on clean data. An unactivated trial counts as
    /// elapsed, so its reminder thread opens the registration window at once; it is closed here.
    /// </summary>
    public static ItpApiClient Start()
    {
        Clean();
        var client = new ItpApiClient();
        client.Init();
        Close(WaitForForm(PopupType.TrialRegistrationDirectly.ToString()));
        return client;
    }

    public static Form WaitForForm(string title)
    {
        for (var i = 0; i < 300; i++)
        {
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.IsHandleCreated);
            if (form != null)
                return form;
            Thread.Sleep(100);
        }
        throw new TimeoutException(title);
    }

    /// <summary>
    /// Closes a window on its own thread and waits until it is gone. A close that comes while
    /// the window is still being shown can be lost, so it is repeated.
    /// </summary>
    public static void Close(Form form)
    {
        for (var i = 0; i < 150 && Application.OpenForms.Cast<Form>().Contains(form); i++)
        {
            if (i % 10 == 0)
                form.BeginInvoke(new Action(form.Close));
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Options of a project version of the test's own, so its data folder is its own, with the
    /// server links stored as a first start stores them.
    /// </summary>
    public static ProjectOptionsManualProtection OwnVersion()
    {
        var options = Options();
        options.Version = Guid.NewGuid();
        new ConnectionLinkStore(options.PlatformType, options.Version).SaveWithEncryption(
            KeyFactory.ReadSymmetricKey(options.AesEncryptionKey), KeyFactory.ReadLinks(options.RemoteServices));
        return options;
    }

    public static void Clean()
    {
        Clean(Options());
    }

    public static void Clean(ProjectOptionsManualProtection options)
    {
        Directory.Delete(FoldersService.CreateProjectVersionFolder(options.PlatformType, options.Version), true);
        var lastCode = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MelreRix",
            options.ProjectId.ToString("N") + FoldersService.GetWorkingFolderHash() + options.ProjectId.ToString("N"));
        File.Delete(lastCode);
        var root = Path.GetDirectoryName(lastCode);
        if (!Directory.EnumerateFileSystemEntries(root).Any())
            Directory.Delete(root);
    }
}
