using System.Drawing;

namespace TelvoRix.Properties
{
    /// <summary>
    /// The program's images. MelreRix is a blank placeholder icon, as no artwork ships with these
    /// sources.
    /// </summary>
    internal static class Resources
    {
        internal static Icon MelreRix
        {
            get
            {
                using (var bitmap = new Bitmap(32, 32))
                {
                    return Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }
    }
}
