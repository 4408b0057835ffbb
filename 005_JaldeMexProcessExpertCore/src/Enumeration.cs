using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Enumeration definition, usually used in instances of enumeration definition
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core")]
    [Embeddable]
    public struct Enumeration
    {
        /// <summary>
        /// The enumeration name.
        /// </summary>
        [Persistent]
        private string enumName;

        /// <summary>
        /// The enumeration value.
        /// </summary>
        [Persistent]
        private int enumValue;

        /// <summary>
        /// Gets or sets the enumeration name.
        /// </summary>
        [Persistent]
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification="OK, used in other places")]
        public string Name
        {
            get
            {
                return this.enumName;
            }

            set
            {
                // The guard only skips redundant writes; the struct has no change notification.
                if (this.enumName != value)
                {
                    this.enumName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the enumeration value
        /// </summary>
        [Persistent]
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification="OK, used in other places")]
        public int Value
        {
            get
            {
                return this.enumValue;
            }

            set
            {
                if (this.enumValue != value)
                {
                    this.enumValue = value;
                }
            }
        }

        /// <summary>
        /// Equals the specified a.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>
        /// true if the operands are equal
        /// </returns>
        public static bool operator ==(Enumeration a, Enumeration b)
        {
            return a.Equals(b);
        }

        /// <summary>
        /// Differents the specified a.
        /// </summary>
        /// <param name="a">a.</param>
        /// <param name="b">The b.</param>
        /// <returns>
        /// true if the operands are different
        /// </returns>
        public static bool operator !=(Enumeration a, Enumeration b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Enumeration other)
        {
            // Name comparison is ordinal and case-sensitive, and a null name equals only another
            // null name.
            return string.Equals(Name, other.Name) && Value == other.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        ///   </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Boxed values of other types, including a plain int, never compare equal.
            return obj is Enumeration && Equals((Enumeration)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Unchecked lets the multiplication wrap instead of throwing. Example: a name hash of
            // 10 and value 5 give (10*397)^5 = 3975.
            unchecked
            {
                // The null name hashes as 0, which matches Equals treating two null names as
                // equal.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Value;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Commas become '~' and colons become '¬' so the text keeps a single ':' separator and
            // contains no commas. Example: name "A:B,C" with value 2 gives "A¬B~C:2". A null name
            // is written as an empty label.
            return string.Format(CultureInfo.CurrentCulture, "{0}:{1}", (this.Name ?? string.Empty).Replace(',', '~').Replace(':', '¬'), this.Value);
        }

        /// <summary>
        /// Parses the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The enumeration value if parseable</returns>
        public static Enumeration Parse(string value)
        {
            // Only the first two parts are read, so any text after a second ':' is ignored. With
            // no ':' at all, parts[1] throws IndexOutOfRangeException, and a null value throws as
            // well.
            string[] parts = value.Split(':');
            // Reverses the escaping done in ToString, so ToString then Parse gives back the same
            // name, except that a null name comes back as empty.
            string label = parts[0].Replace('~', ',').Replace('¬', ':');
            string number = parts[1];
            // The value is read with invariant culture but written with current culture, so an
            // integer with a culture-specific sign may not parse back.
            return new Enumeration() { Name = label, Value = int.Parse(number, CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Tries the parse.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="result">The result.</param>
        /// <returns><c>true</c> if parse has been successful, otherwise <c>false</c></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        public static bool TryParse(string value, out Enumeration result)
        {
            try
            {
                // Any failure from Parse is caught, whether the value is null, has a missing part
                // or holds a bad number.
                result = Parse(value);
                return true;
            }
            catch (Exception)
            {
                // On failure the result holds an empty name rather than the null that
                // default(Enumeration) would have.
                result = new Enumeration() { Name = string.Empty, Value = 0 };
                return false;
            }
        }
    }
}
