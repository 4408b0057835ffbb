using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// IO scanner data line.
	/// </summary>
	public class IoScannerLine
	{
		/// <summary>
		/// Gets or sets the order.
		/// </summary>
		/// <value>
		/// The order.
		/// </value>
		public int Order { get; set; }

		/// <summary>
		/// Gets or sets the read address.
		/// </summary>
		/// <value>
		/// The read address.
		/// </value>
		public string ReadAddress { get; set; }

		/// <summary>
		/// Gets or sets the write address.
		/// </summary>
		/// <value>
		/// The write address.
		/// </value>
		public string WriteAddress { get; set; }

		/// <summary>
		/// Gets or sets the size of the read.
		/// </summary>
		/// <value>
		/// The size of the read.
		/// </value>
		public uint ReadSize { get; set; }

		/// <summary>
		/// Gets or sets the size of the write.
		/// </summary>
		/// <value>
		/// The size of the write.
		/// </value>
		public uint WriteSize { get; set; }

		/// <summary>
		/// Gets or sets the device id.
		/// </summary>
		/// <value>
		/// The device id.
		/// </value>
		public int DeviceId { get; set; }

		/// <summary>
		/// Gets or sets the device address.
		/// </summary>
		/// <value>
		/// The device address.
		/// </value>
		public string DeviceAddress { get; set; }

		/// <summary>
		/// Gets or sets the read description.
		/// </summary>
		/// <value>
		/// The read description.
		/// </value>
		public string ReadDescription { get; set; }

		/// <summary>
		/// Gets or sets the write description.
		/// </summary>
		/// <value>
		/// The write description.
		/// </value>
		public string WriteDescription { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [hold last value].
		/// </summary>
		/// <value>
		///   <c>true</c> if [hold last value]; otherwise, <c>false</c>.
		/// </value>
		public bool HoldLastValue { get; set; }

		/// <summary>
		/// Gets or sets the scan rate.
		/// </summary>
		/// <value>
		/// The scan rate.
		/// </value>
		public int ScanRate { get; set; }

		/// <summary>
		/// Gets or sets the timeout.
		/// </summary>
		/// <value>
		/// The timeout.
		/// </value>
		public int Timeout { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is quantum.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is quantum; otherwise, <c>false</c>.
		/// </value>
		public bool IsQuantum { get; set; }

		/// <summary>
		/// Gets or sets the slave read address.
		/// </summary>
		/// <value>
		/// The slave read address.
		/// </value>
		public string SlaveReadAddress { get; set; }

		/// <summary>
		/// Gets or sets the slave write address.
		/// </summary>
		/// <value>
		/// The slave write address.
		/// </value>
		public string SlaveWriteAddress { get; set; }

		/// <summary>
		/// Gets or sets the diagnostic address.
		/// </summary>
		/// <value>
		/// The diagnostic address.
		/// </value>
		public string DiagnosticAddress { get; set; }

		/// <summary>
		/// Gets or sets the name of the device.
		/// </summary>
		/// <value>
		/// The name of the device.
		/// </value>
		public string DeviceName { get; set; }

		/// <summary>
		/// Gets or sets the client read address.
		/// </summary>
		/// <value>
		/// The client read address.
		/// </value>
		public string LocalReadAddress { get; set; }

		/// <summary>
		/// Gets or sets the client write address.
		/// </summary>
		/// <value>
		/// The client write address.
		/// </value>
		public string LocalWriteAddress { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [enable DHCP].
		/// </summary>
		/// <value>
		///   <c>true</c> if [enable DHCP]; otherwise, <c>false</c>.
		/// </value>
		public bool EnableDHCP { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [identify by device name].
		/// </summary>
		/// <value>
		///   <c>true</c> if [identify by device name]; otherwise, <c>false</c>.
		/// </value>
		public bool IdentifyByDeviceName { get; set; }

		/// <summary>
		/// Gets or sets the MAC address.
		/// </summary>
		/// <value>
		/// The MAC address.
		/// </value>
		public string MacAddress { get; set; }

		/// <summary>
		/// Gets or sets the name of the DTM device.
		/// </summary>
		/// <value>
		/// The name of the DTM device.
		/// </value>
		public string DtmDeviceName { get; set; }

		/// <summary>
		/// Gets or sets the client io scanner block.
		/// </summary>
		/// <value>
		/// The client io scanner block.
		/// </value>
		public ClientIoScannerBlock ClientIoScannerBlock { get; set; }
	}
}
