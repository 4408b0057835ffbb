using System;
using System.Globalization;

namespace VBoxWrap
{
	/// <summary>
	/// RDP connection info.
	/// </summary>
	public struct ConnectionInfo 
	{
		#region Address
		/// <summary>
		/// Gets or sets the address.
		/// </summary>
		public String Address { get; set; }
		#endregion

		#region Port
		/// <summary>
		/// Gets or sets the port.
		/// </summary>
		public int Port { get; set; }
		#endregion

		#region Screen
		/// <summary>
		/// Gets or sets the screen.
		/// </summary>
		public int Screen { get; set; }
		#endregion

		#region Left
		/// <summary>
		/// Gets or sets the left.
		/// </summary>
		public int Left { get; set; }
		#endregion

		#region Top
		/// <summary>
		/// Gets or sets the top.
		/// </summary>
		public int Top { get; set; }
		#endregion

		#region Width
		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		public int Width { get; set; }
		#endregion

		#region Height
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		public int Height { get; set; }
		#endregion

		#region CertificateSubjectName
		/// <summary>
		/// Gets or sets the Certificate Subject Name.
		/// </summary>
		public String CertificateSubjectName { get; set; }
		#endregion

		#region Root Certificate Serial Number
		/// <summary>
		/// Gets or sets the Root Certificate Serial Number.
		/// </summary>
		public String CertificateSerialNumber { get; set; }
		#endregion

		#region Product Name
		/// <summary>
		/// Gets or sets the product name.
		/// </summary>
		public String ProductName { get; set; }
		#endregion

		#region ToString
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override String ToString()
		{
			string val = string.Empty;
			// The quoted certificate form is used only when a subject name is present; serial
			// number and product name are written only in that form.
			if (!string.IsNullOrWhiteSpace(this.CertificateSubjectName))
			{
				val = String.Format(
						CultureInfo.InvariantCulture,
						"{0}:{1} {2},{3},{4},{5}@{6} \"{7}\" {8} {9}",
						Address,
						Port,
						Left,
						Top,
						Width,
						Height,
						Screen,
						this.CertificateSubjectName, 
						this.CertificateSerialNumber,
						this.ProductName);
			}
			else
			{
				val = String.Format(
						CultureInfo.InvariantCulture,
						"{0}:{1} {2},{3},{4},{5}@{6}",
						Address,
						Port,
						Left,
						Top,
						Width,
						Height,
						Screen);
			}
					
			return val;
		}
		#endregion  

		#region Parse
		/// <summary>
		/// This parses the multi-monitor connection string (ensure the programs are 
		/// the same architecture as your OS, 32bit rdp will look for 32bit VBoxDDRDP
		/// etc.  If you are in 64 bit, but want multi monitor, you will need a 64 version  
		/// of the windows rdp client which can be done by extracting the files from the 
		/// SDK:  http://www.microsoft.com/en-us/download/details.aspx?id=23561 and having 
		/// run mstsc /sdk globally rather than  as a single instance) 
		/// the format is as follows: 
		/// [IP Address/hostname]:3389 [ left ], [ top ], [ width ], [ height ]@[ Screen number ] "[ Certificate Subject ]"
		/// eg: 192.168.0.10:3389 0,0,2500,1250@0 "trust-certificate-subject"
		/// eg: 192.168.0.10:3389 0,0,2500,1250@0 
		/// Parse will try to read all that and if it can't it will throw an exception.
		/// Vbox typically defaults to converting a single monitor setup into a multi
		/// monitor spanning the size in mstsc, so this will not simply portions of
		/// multi-monitor configurations off, but will parse either.
		/// Since builds 42759, this will also not split multiple monitors into multiple
		/// windows if the requested screen is not available:  it will use the whole area
		/// in a single window.
		/// Guest and host must not be configured to use auto dpi, this is a known, but 
		/// as yet unfixed issue.
		/// </summary>
		/// <param name="data">String[] containing the connection string, the monitor string and optional certificate and product data.</param>
		public void Parse(String[] data)
		{
			// data[0] and data[1] are required; data[2] and data[3] must not be null when present,
			// but entries beyond index 3 are not checked.
			if (data == null || data.Length < 2 || data[0] == null || data[1] == null
				|| (data.Length > 2 && data[2] == null) || (data.Length > 3 && data[3] == null))
			{
				throw new ArgumentNullException("data");
			}

			// The address is set only when there is exactly one colon; an IPv6 address or a
			// missing port leaves Address and Port unchanged.
			string[] serverInfo = data[0].Split(new char[] { ':' });
			if (serverInfo.Length == 2)
			{
				this.Address = serverInfo[0];
				// Throws FormatException or OverflowException on a port that is not a valid int.
				this.Port = int.Parse(serverInfo[1], CultureInfo.InvariantCulture);
			}

			// Splitting on both ',' and '@' turns "0,0,2500,1250@0" into five parts: left, top,
			// width, height and screen.
			string[] monitorInfo = data[1].Split(new char[] { ',', '@' });
			// Any other part count leaves all monitor fields unchanged and does not throw.
			if (monitorInfo.Length == 5)
			{
				this.Left = int.Parse(monitorInfo[0], CultureInfo.InvariantCulture);
				this.Top = int.Parse(monitorInfo[1], CultureInfo.InvariantCulture);
				this.Width = int.Parse(monitorInfo[2], CultureInfo.InvariantCulture);
				this.Height = int.Parse(monitorInfo[3], CultureInfo.InvariantCulture);
				this.Screen = int.Parse(monitorInfo[4], CultureInfo.InvariantCulture);
			}

			if (data.Length >= 3)
			{
				this.CertificateSubjectName = data[2];
			}

			if (data.Length >= 4)
			{
				this.CertificateSerialNumber = data[3];
			}

			// The product name is read from the last element only for lengths 5, 7, 9 and 11; any
			// other length leaves it unset.
			if (data.Length == 5)
			{
				this.ProductName = data[4];
			}

			if (data.Length == 11)
			{
				this.ProductName = data[10];
			}        

			if (data.Length == 7)
			{
				this.ProductName = data[6];
			}      

			if (data.Length == 9)
			{
				this.ProductName = data[8];
			}              

		}
		#endregion

		#region Equals
		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/>is equal to the current <see cref="System.Object"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		///   <see cref="System.Object"/>; otherwise, <c>false</c>.
		/// </returns>
		public override Boolean Equals(Object obj)
		{
			if (obj == null)
			{
				return false;
			}

			// The pattern match keeps other types, including boxed values of other structs, from
			// throwing on the cast.
			return obj is ConnectionInfo && Equals((ConnectionInfo)obj);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		public Boolean Equals(ConnectionInfo other)
		{
			// Certificate and product fields are left out, so two values that differ only in those
			// fields compare equal; GetHashCode uses the same fields.
			return String.Equals(Address, other.Address)
				&& Port == other.Port
				&& Screen == other.Screen
				&& Left == other.Left
				&& Top == other.Top
				&& Width == other.Width
				&& Height == other.Height;
		}
		#endregion

		#region GetHashCode
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override Int32 GetHashCode()
		{
			// Unchecked lets the multiply-and-xor wrap around instead of throwing, even in a
			// checked build.
			unchecked
			{
				var hashCode = Address != null ? Address.GetHashCode() : 0;
				// 397 is an odd prime multiplier, so the fields mix in a way that depends on their
				// order.
				hashCode = (hashCode * 397) ^ Port;
				hashCode = (hashCode * 397) ^ Screen;
				hashCode = (hashCode * 397) ^ Left;
				hashCode = (hashCode * 397) ^ Top;
				hashCode = (hashCode * 397) ^ Width;
				hashCode = (hashCode * 397) ^ Height;
				return hashCode;
			}
		}
		#endregion

		#region ==
		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="info1">The info1.</param>
		/// <param name="info2">The info2.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator ==(ConnectionInfo info1, ConnectionInfo info2)
		{
			// Calls the typed Equals, so there is no boxing.
			return info1.Equals(info2);
		}
		#endregion

		#region !=
		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="info1">The info1.</param>
		/// <param name="info2">The info2.</param>
		/// <returns>
		/// The result of the operator.
		/// </returns>
		public static bool operator !=(ConnectionInfo info1, ConnectionInfo info2)
		{
			return !(info1 == info2);
		}        
		#endregion
	}
}
