/*
 * Loads and saves popup window settings as XML in one file path fixed at construction, through
 * XmlFileSerializer with a serializer shared by every instance. LoadSettings returns null when
 * loading fails, and SaveSettings returns the serializer's success flag.
 */
using System.Xml.Serialization;
using PridaDor.Bo.Core;

namespace PridaDor.Services
{
    public class PopupWindowSettingsService
    {
        private readonly string _popupWindowSettingsFile;

        public PopupWindowSettingsService(string popupWindowSettingsFile)
        {
            _popupWindowSettingsFile = popupWindowSettingsFile;
        }

        static readonly XmlSerializer Serializer = XmlSerializer.FromTypes(new[] { typeof(PopupWindowSettings) })[0];

        public PopupWindowSettings LoadSettings()
        {
            object obj;
            if (!XmlFileSerializer.TryLoadFromFile(_popupWindowSettingsFile, Serializer, out obj)) return null;
            return (PopupWindowSettings)obj;
        }

        public bool SaveSettings(PopupWindowSettings windowSettings)
        {
            return XmlFileSerializer.SaveToFile(_popupWindowSettingsFile, Serializer, windowSettings);
        }
    }
}
