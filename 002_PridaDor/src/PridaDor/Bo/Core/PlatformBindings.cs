/*
 * Carries a platform type with its binding codes, display codes and an optional protocol version,
 * and defines value equality over it. Equality and the hash use only PlatformType and
 * BindingCodes, so two objects that differ only in Version or DisplayCodes compare equal. The ==
 * and != operators route through System.Object.Equals to the same rules.
 */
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

        /// <summary>
        /// Nullable, so an instance built with the parameterless constructor reports no version
        /// rather than zero.
        /// </summary>
        private int? fieldVersion;
        private PlatformType fieldPlatformType;
        private BindingCode[] fieldBindingCodes;
        private DisplayCode[] fieldDisplayCodes;

        #endregion

        #region Constructors

        public PlatformBindings()
        {
        }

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

        public bool Equals(PlatformBindings other)
        {
            // This goes through the overloaded == below, which System.Object.Equals settles for a
            // null argument without calling back into this method.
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
            // Requires an exact type match, so an instance of a derived type never equals a base
            // instance, even with the same codes.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((PlatformBindings)obj);
        }

        public override int GetHashCode()
        {
            // Only what Equals compares is hashed: the platform type and each binding code.
            int hash;
            unchecked
            {
                // Since ^ binds looser than *, each later step is (hash * 397) ^ code hash. With
                // PlatformType 0 the seed is 40097 * 397 = 15918509.
                hash = (40097 ^ (int)this.PlatformType) * 397;
                // A null BindingCodes array contributes nothing. The unchecked block lets the
                // multiplications by 397 wrap instead of throwing.
                foreach (var code in this.BindingCodes ?? new BindingCode[0])
                    hash = hash * 397 ^ (code != null ? code.GetHashCode() : 0);
                return hash;
            }
        }

        /// <summary>
        /// Both null gives true and one null gives false; otherwise the overridden Equals(object)
        /// decides.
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
