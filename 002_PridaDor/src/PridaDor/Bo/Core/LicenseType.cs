/*
 * A licence type given as an id number and a name.
 */
namespace PridaDor.Bo.Core
{
    public class LicenseType
    {
        public int TypeId { get; set; }

        public string Name { get; set; }
    }
}
