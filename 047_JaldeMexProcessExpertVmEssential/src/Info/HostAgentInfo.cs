/*
 * Identifies one host agent run by its machine name and start time, and can be serialized. The
 * equality members and GetHashCode compare only these two fields: machine names are compared
 * ignoring case, and TerminalSessionID and Creator are not compared.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class HostAgentInfo : IEquatable<HostAgentInfo>
    {
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public int TerminalSessionID { get; set; }

        [DataMember]
        public string Creator { get; set; }

        /// <summary>
        /// Lower-cases the machine name before hashing, so names that differ only in case hash the
        /// same, as Equals requires. The multiply by 397 and the XOR run unchecked, so an overflow
        /// wraps around and does not throw.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Reviewed and suppression is required")]
        public override int GetHashCode()
        {
            unchecked
            {
                return ((MachineName != null ? MachineName.ToLower(CultureInfo.InvariantCulture).GetHashCode() : 0) * 397) ^ StartTime.GetHashCode();
            }
        }

        /// <summary>
        /// Calls the static object.Equals, which handles null on either side and then calls the
        /// virtual Equals below.
        /// </summary>
        public static bool operator ==(HostAgentInfo left, HostAgentInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(HostAgentInfo left, HostAgentInfo right)
        {
            return !Equals(left, right);
        }

        public bool Equals(HostAgentInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                return String.Equals(MachineName, other.MachineName, StringComparison.OrdinalIgnoreCase) && StartTime.Equals(other.StartTime);
            }
        }

        /// <summary>
        /// Unlike Equals(HostAgentInfo), this calls MachineName.Equals directly, so a null
        /// MachineName throws NullReferenceException.
        /// </summary>
        public bool Equals(string machineName, DateTime startTime)
        {
            return startTime == StartTime && MachineName.Equals(machineName, StringComparison.OrdinalIgnoreCase);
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

            // Requires the exact same runtime type, so an instance of a derived class is never
            // equal to a base HostAgentInfo.
            return obj.GetType() == GetType() && Equals((HostAgentInfo)obj);
        }

        public override string ToString()
        {
            return MachineName;
        }
    }
}
