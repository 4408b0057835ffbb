/*
 * Serializable storage modes; Unknown comes first, so it is the default value.
 */
using JaldeMex.ProcessExpert.FoundationUtils;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Repository.Utilities
{
	public enum StorageMode
	{
		[EnumMember]
		Unknown, 

		[EnumMember]
		Expanded, 
		
		[EnumMember]
		Ctz, 
	}
}
