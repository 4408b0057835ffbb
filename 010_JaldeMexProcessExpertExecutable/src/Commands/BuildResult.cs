/*
 * A command result that carries a Summary of informational, warning and error messages. Each Add
 * method forwards its list to that Summary.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class BuildResult : Result
	{
		public BuildResult()
		{
			// Code-built results always start with a Summary. A deserialized one gets it from the
			// data member.
			Summary = new Summary();
		}

		[DataMember]
		public Summary Summary { get; private set; }

		public void AddInformatoryMessages(List<string> messages)
		{
			Summary.AddInformatoryMessages(messages);
		}

		public void AddWarningMessages(List<string> warnings)
		{
			Summary.AddWarningMessages(warnings);
		}

		public void AddErrorMessages(List<string> errors)
		{
			Summary.AddErrorMessages(errors);
		}
	}
}
