using System;
using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Constants;
using PridaDor.Services;

/// <summary>
/// Where a popup's page and window size come from: the popups folder beside the program holds one
/// folder per language with one page per popup type, and MelreRixPopupsSettings holds optional
/// window sizes.
/// </summary>
internal sealed class PopupSession
{
    private readonly string _popupsFolder;
    private string _language;

    public PopupSession(string popupsFolder, string language)
    {
        _popupsFolder = popupsFolder;
        _language = language ?? string.Empty;
    }

    public static string GetPopupKey(PopupType popupType)
    {
        return popupType.ToString();
    }

    public string GetPopupFilePath(PopupType popupType)
    {
        return Path.Combine(Path.Combine(_popupsFolder, _language), GetPopupKey(popupType) + FileExtensions.Html);
    }

    public bool PopupFileExists(PopupType popupType)
    {
        return File.Exists(GetPopupFilePath(popupType));
    }

    public void SetLanguage(string id)
    {
        _language = id;
    }

    /// <summary>
    /// A missing or unreadable settings file gives the designer's size of the window.
    /// </summary>
    public WindowSize GetWindowSize(PopupType popupType)
    {
        var file = Path.Combine(Path.Combine(_popupsFolder, Folders.Popups.Settings), GetPopupKey(popupType) + FileExtensions.Xml);
        try
        {
            var settings = new PopupWindowSettingsService(file).LoadSettings();
            if (settings != null && settings.ClientSize != null)
            {
                return settings.ClientSize;
            }
        }
        catch (Exception)
        {
        }
        return new WindowSize { Width = 284, Height = 262 };
    }
}
