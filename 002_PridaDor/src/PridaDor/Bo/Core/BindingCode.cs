namespace PridaDor.Bo.Core
{
    /// <summary>
    /// One machine value that a licence or trial is bound to, named by a Constants.BindingKey.
    /// Equal by name and value, since stored bindings are compared with freshly built ones.
    /// </summary>
    public class BindingCode
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as BindingCode;
            return other != null && Name == other.Name && Value == other.Value;
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() * 397 ^ (Value ?? string.Empty).GetHashCode();
        }
    }
}
