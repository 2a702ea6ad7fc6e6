using PridaDor.Bo.PluginsXml;

/// <summary>
/// Shows the popup's messages as message boxes captioned with the product name; in silent mode
/// nothing is shown.
/// </summary>
internal sealed class PopupLauncher
{
    private readonly string _productName;
    private readonly bool _isSilentMode;

    /// <summary>
    /// The close behaviour is applied by PopupForm itself when the window closes.
    /// </summary>
    public PopupLauncher(string productName, PopupCloseBehavior howToClose, bool isSilentMode)
    {
        _productName = productName;
        _isSilentMode = isSilentMode;
    }

    /// <summary>
    /// Shows the message modally and returns; the popup and the host stay open.
    /// </summary>
    public void ShowPopupWithoutClose(string message)
    {
        if (_isSilentMode)
        {
            return;
        }
        using (var form = new ItpWindows.Forms.FormMessageBox(message, _productName, true))
        {
            form.ShowDialog();
        }
    }
}
