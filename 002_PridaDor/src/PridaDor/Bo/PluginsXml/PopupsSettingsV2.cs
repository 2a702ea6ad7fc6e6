/*
 * XML-serialized popup settings. Several members are nullable, so XmlSerializer leaves them null
 * when their element is missing. OnDeserialize then replaces each null with a fallback, and
 * ProjectOptionsManualProtection.OnDeserialize calls it.
 */
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class PopupsSettingsV2
    {
        public PopupsSettingsV2()
        {
        }

        public PopupSupportSources Support { get; set; }

        public PurchaseLinks Purchases { get; set; }

        public string DefaultLanguage { get; set; }

        public string PopupsPackage { get; set; }

        public ShowActivationPopupType? ShowActivationType { get; set; }

        public ShowRegistrationPopupType? ShowRegistrationType { get; set; }

        public int? ShowRegistrationTypeValue { get; set; }

        public bool UseTopMostFlag { get; set; }

        public bool? UseAutoClose { get; set; }

        public int? AutoCloseMins { get; set; }

        public PopupCloseBehavior HowToClose { get; set; }

        /// <summary>
        /// It replaces only null values, so values present in the XML survive. For example, a
        /// document without AutoCloseMins ends with 5, while one holding 10 keeps 10. A second call
        /// changes nothing, and the non-nullable HowToClose and UseTopMostFlag are left alone.
        /// </summary>
        public void OnDeserialize()
        {
            if (!this.ShowActivationType.HasValue)
            {
                this.ShowActivationType = ShowActivationPopupType.ShowOnLaunch;
            }
            if (!this.ShowRegistrationType.HasValue)
            {
                this.ShowRegistrationType = ShowRegistrationPopupType.ShowOnEachLaunchX;
            }
            if (!this.ShowRegistrationTypeValue.HasValue)
            {
                this.ShowRegistrationTypeValue = 1;
            }
            if (!this.UseAutoClose.HasValue)
            {
                this.UseAutoClose = false;
            }
            if (!this.AutoCloseMins.HasValue)
            {
                this.AutoCloseMins = 5;
            }
        }
    }
}
