namespace PridaDor.Bo.Core
{
    using System;
    using PridaDor.Services;

    
    /// <summary>
    /// Platform bindings object.
    /// </summary>
    public class PlatformBindings : IEquatable<PlatformBindings>
    {
        #region Fields

        private int? fieldVersion;
        private PlatformType fieldPlatformType;
        private BindingCode[] fieldBindingCodes;
        private DisplayCode[] fieldDisplayCodes;

        #endregion

        #region Constructors

        public PlatformBindings()
        {
        }

        /// <summary>
        /// Only the version is set here; the platform type keeps its enum default and both arrays
        /// stay null.
        /// </summary>
        public PlatformBindings(int version)
        {
            Version = version;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Protocol version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public int? Version
        {
            get { return fieldVersion; }
            set { fieldVersion = value; }
        }

        public PlatformType PlatformType
        {
            get { return fieldPlatformType; }
            set { fieldPlatformType = value; }
        }

        public BindingCode[] BindingCodes
        {
            get { return fieldBindingCodes; }
            set { fieldBindingCodes = value; }
        }

        public DisplayCode[] DisplayCodes
        {
            get { return fieldDisplayCodes; }
            set { fieldDisplayCodes = value; }
        }

        #endregion

        #region Equals operation

        /// <summary>
        /// Equality looks only at the platform type and the binding codes. Version and DisplayCodes
        /// are ignored, so two objects that differ only there compare equal.
        /// </summary>
        public bool Equals(PlatformBindings other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return PlatformType == other.PlatformType &&
                    ArrayComparer.Compare(this.BindingCodes, other.BindingCodes);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((PlatformBindings)obj);
        }

        public override int GetHashCode()
        {
            // Version is of type int?, so the combined value is nullable as well.
            int? hash;
            unchecked
            {
                // If Version is null, the whole xor becomes null, and GetValueOrDefault turns it
                // into 0. For example, platform type 0 with a null Version hashes to 0 ^ the
                // binding-codes part.
                hash = ((40097 ^ (int)this.PlatformType) * 397) ^ Version;
                // A null BindingCodes array contributes 0. The unchecked block lets the
                // multiplications by 397 wrap instead of throwing.
                return hash.GetValueOrDefault() * 397 ^ (this.BindingCodes != null ? this.BindingCodes.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Object.Equals handles the cases where both or either side is null, then calls the
        /// Equals(object) override.
        /// </summary>
        public static bool operator ==(PlatformBindings left, PlatformBindings right)
        {
            return System.Object.Equals(left, right);
        }

        public static bool operator !=(PlatformBindings left, PlatformBindings right)
        {
            return !System.Object.Equals(left, right);
        }

        #endregion
    }
}
