namespace PridaDor.Bo.Core
{
    /// <summary>
    /// A readable machine value, named by a Constants.DisplayKey, shown when machines are listed.
    /// </summary>
    public class DisplayCode
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
