/*
 * Serializable holder for a popup window's client size, which keeps its default until a caller
 * assigns it.
 */
using System;

namespace PridaDor.Bo.Core
{
    [Serializable]
    public class PopupWindowSettings
    {
        #region Construction

        public PopupWindowSettings()
        {
        }

        #endregion

        public WindowSize ClientSize
        {
            get;
            set;
        }
    }
}
