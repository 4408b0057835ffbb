using System.Linq;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Helpers for the addresses a user types (IP addresses, subnet masks).
    /// </summary>
    public static class AddressHelper
    {
        /// <summary>
        /// Removes the leading zeros of each numeric part of a dotted address: "010.001.000.005" gives "10.1.0.5".
        /// Parts that are not numbers are kept as typed; null or blank is returned as is.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The address without leading zeros</returns>
        public static string TrimZero(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return address;
            }

            return string.Join(".", address.Split('.').Select(part => part.Length > 0 && part.All(char.IsDigit) ? part.TrimStart('0').PadLeft(1, '0') : part));
        }
    }
}
