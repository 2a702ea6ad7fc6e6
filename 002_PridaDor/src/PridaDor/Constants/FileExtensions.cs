/*
 * File extensions exposed as static read-only properties. Each returns a literal that includes its
 * leading dot, for example ".license".
 */
namespace PridaDor.Constants
{
    public class FileExtensions
    {
        public static string Html
        {
            get { return ".html"; }
        }

        public static string Xml
        {
            get { return ".xml"; }
        }

        public static string InPlaceLicense
        {
            get { return ".license"; }
        }

        public static string InPlaceRenewal
        {
            get { return ".renewal"; }
        }

    }
}
