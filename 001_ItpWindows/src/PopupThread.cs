using System;
using System.IO;
using System.Threading;
using PridaDor;
using PridaDor.Bo;
using PridaDor.Constants;
using PridaDor.Services.Local;

/// <summary>
/// Shows one popup window modally on its own STA thread, as the browser control, the clipboard
/// and the file dialogs need.
/// </summary>
internal sealed class PopupThread : PridaDor.Services.Threads.BaseThread
{
    private readonly PopupType _popupType;
    private readonly ItpClient _client;

    public PopupThread(PlatformType platformType, PopupType popupType, Guid projectVersionId, ItpClient client)
    {
        _popupType = popupType;
        _client = client;
        SetApartmentState(ApartmentState.STA);
    }

    protected override void Thread()
    {
        // An exception left on this background thread would end the host process.
        try
        {
            var session = new PopupSession(Path.Combine(FoldersService.WorkingFolder, Folders.Popups.Root), _client.PopupsSettings.DefaultLanguage);
            using (var form = new PopupForm(_client, session, _popupType))
            {
                form.ShowDialog();
            }
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine(exception.Message);
        }
    }
}
