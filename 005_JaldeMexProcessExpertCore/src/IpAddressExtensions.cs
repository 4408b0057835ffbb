using System;
using System.Net;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Class containing extension methods to check IP address
    /// </summary>
    public static class IpAddressExtensions
    {
        /// <summary>
        /// Gets broadcast address
        /// </summary>
        /// <param name="address">IP address</param>
        /// <param name="subnetMask">Subnet mask</param>
        /// <returns>Broadcast address</returns>
        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            // IPv4 and IPv6 values cannot be mixed, since their byte lengths are 4 and 16.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));
            }

            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Gets network address
        /// </summary>
        /// <param name="address">IP address</param>
        /// <param name="subnetMask">Subnet mask</param>
        /// <returns>Network address</returns>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] networkAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < networkAddress.Length; i++)
            {
                networkAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }

            return new IPAddress(networkAddress);
        }

        /// <summary>
        /// Returns a value indicating whether if IP address 1 and IP address 2 are in the same network address
        /// </summary>
        /// <param name="address1">IP address 1</param>
        /// <param name="address2">IP address 2</param>
        /// <param name="subnetMask">Subnet mask</param>
        /// <returns>Is it is in the same subnet or not</returns>
        public static bool IsInSameSubnet(this IPAddress address1, IPAddress address2, IPAddress subnetMask)
        {
            IPAddress network1 = address1.GetNetworkAddress(subnetMask);
            IPAddress network2 = address2.GetNetworkAddress(subnetMask);

            // Both addresses must have the mask's length, or GetNetworkAddress throws an
            // ArgumentException.
            return network1.Equals(network2);
        }
    }
}
