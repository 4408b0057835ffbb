#region Directives
using System.Runtime.Serialization;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Commands
{
	/// <summary>
	/// This is a base class for all Event object All tools must use this class on their internal tool event
	/// but can implement any objects they like by descending from this object.
	/// ToolEventBase The base class all Events must be derived from
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Commands")]
	public class ToolEventBase 
	{
		


	}

}
