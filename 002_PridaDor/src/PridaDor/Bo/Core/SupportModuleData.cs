/*
 * A file name and its CRC value. Both are set once in the constructor, because the setters are
 * private, so the object cannot change afterwards.
 */
namespace PridaDor.Bo.Core
{
    public class SupportModuleData
    {
        private string filename;
        private int crc;

        public SupportModuleData(string filename, int crc)
        {
            Filename = filename;
            Crc = crc;
        }

        public string Filename
        {
            get { return this.filename; }
            private set { this.filename = value; }
        }

        public int Crc
        {
            get { return this.crc; }
            private set { this.crc = value; }
        }

    }
}
