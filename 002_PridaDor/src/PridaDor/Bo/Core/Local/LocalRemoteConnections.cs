namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// The licensing server links, full URLs, tried in order.
    /// </summary>
    public class LocalRemoteConnections
    {
        public string[] ConnectionLinks { get; set; }
    }
}
