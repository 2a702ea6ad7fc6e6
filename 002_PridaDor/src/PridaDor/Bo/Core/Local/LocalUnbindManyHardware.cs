/*
 * Groups several single-machine unbind results into one answer.
 */
namespace PridaDor.Bo.Core.Local
{
    public class LocalUnbindManyHardware
    {
        public LocalUnbindHardwareResult[] UnbindResults { get; set; }
    }
}
