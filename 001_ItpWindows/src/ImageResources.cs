using System.Drawing;

/// <summary>
/// The product icon of the dialogs: a blank placeholder, as no artwork ships with these sources.
/// </summary>
internal static class ImageResources
{
    public static Icon GetIconResource()
    {
        using (var bitmap = new Bitmap(16, 16))
        {
            return Icon.FromHandle(bitmap.GetHicon());
        }
    }
}
