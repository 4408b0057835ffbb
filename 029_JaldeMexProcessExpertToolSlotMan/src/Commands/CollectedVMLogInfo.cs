using System.Collections.Generic;
using System.Runtime.Serialization;


namespace JaldeMex.ProcessExpert.ToolSlotManager.Commands
{
	using FoundationEssentials.Services;

	/// <summary>
	/// Returns information on collected VM logs.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.ToolSlotManager.Commands")]
	public class CollectedVMLogInfo
	{
		/// <summary>
		/// Collect VM logs.
		/// </summary>
		[DataMember]
		public IList<string> CollectedVMLogs { get; set; }
        /// <summary>
        /// Initializes an instance of the <see cref="CollectedVMLogInfo"/> class.
        /// </summary>
        public CollectedVMLogInfo()
		  {
             // Starts empty so a newly built instance never exposes a null list.
             CollectedVMLogs = new List<string>();
		  }
	 }
}
