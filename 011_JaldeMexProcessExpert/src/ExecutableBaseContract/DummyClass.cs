/*
 * Declares a data-contract class with no data members and only a public parameterless constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.ExecutableBaseContract")]
	public class DummyClass
	{
		public DummyClass() { }
	}
}
