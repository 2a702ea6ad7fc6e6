using System.Collections.Specialized;

namespace PridaDor.Services
{
    public static class OrderCodeNormalizer
    {
        private static readonly NameValueCollection Normalization =
            new NameValueCollection
                {
                    {   "O", "0"   },
                    {   "I", "1"   }
                };

        public static string NormalizeString(string srcValue)
        {
            if (string.IsNullOrEmpty(srcValue))
            {
                return srcValue;
            }

            foreach (string s in Normalization)
            {
                srcValue = srcValue.Replace(s.ToString(), Normalization[s]);
            }
            return srcValue;
        }

        public static string DenormalizeString(string srcValue)
        {
            if (string.IsNullOrEmpty(srcValue))
            {
                return srcValue;
            }
            foreach (string s in Normalization)
            {
                // Every 0 and 1 becomes a letter, even digits that never were letters, so "P1O0"
                // normalizes to "P100" but denormalizes to "PIOO".
                srcValue = srcValue.Replace(Normalization[s], s.ToString());
            }
            return srcValue;
        }
    }
}
