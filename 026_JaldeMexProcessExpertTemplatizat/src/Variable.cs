/*
 * Extends Pin with a persistent IsImplicit flag that raises OnModified only on change. The flag is
 * serialized after the pin values under the key Implicit, not IsImplicit.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Variable : Pin, IVariable
	{
		[Persistent]
		private bool isImplicit;
		[Persistent]
		[DataMember]
		public bool IsImplicit
		{
			get
			{
				return isImplicit;
			}
			set
			{
				if (isImplicit != value)
				{
					bool previousValue = isImplicit;
					isImplicit = value;
					OnModified("IsImplicit", value, previousValue, keepDependents: true);
				}
			}
		}
		internal Variable()
		{}
		/// <summary>
		/// Has no Persistent attribute and is neither written nor read here, so it holds only
		/// in-memory state.
		/// </summary>
		internal string CategoryIdentifier
		{
			get;
			set;
		}

		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Implicit", IsImplicit);
		}

		public override void Read(IReader reader)
		{
			base.Read(reader);
			IsImplicit = reader.Read<bool>("Implicit");
		}
	}
}
