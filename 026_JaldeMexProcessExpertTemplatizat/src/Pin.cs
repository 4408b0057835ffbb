using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public abstract class Pin : Member, IPin
	{
		[Persistent]
		private string px;
		[Persistent]
		private CanonicalType py;
		[Persistent]
		private DirectionType pz;
		[DataMember]
		[Persistent]
		public string Description {
			get {
				return px;
			}
			set {
				if (px != value) {
					string previousDescription = px;
					px = value;
					OnModified("Description", value, previousDescription, keepDependents: true);
				}
			}
		}
		[DataMember]
		[Persistent]
		public virtual CanonicalType Type
		{
			get
			{
				return py;
			}
			set
			{
				if (py != value)
				{
					CanonicalType q = py;
					py = value;
					OnModified("Type", value, q, keepDependents: true);
				}
			}
		}
		[Persistent]
		[DataMember]
		public virtual DirectionType Direction
		{
			get
			{
				return pz;
			}
			set
			{
				if (pz != value)
				{
					DirectionType previousValue = pz;
					pz = value;
					OnModified("Direction", value, previousValue, keepDependents: true);
				}
			}
		}
		/// <summary>
		/// Maps to Description, so writing RawType overwrites the description.
		/// </summary>
		public string RawType
		{
			get
			{
				return Description;
			}
			set
			{
				Description = value;
			}
		}
		protected internal Pin()
		{}
		public override void Write(IWriter writer) {
			base.Write(writer);
			writer.Write("Description", Description);
			writer.Write("Direction", Direction);
			writer.Write("Type", Type);
		}
		/// <summary>
		/// Fields are read by name, so their order need not match the write order.
		/// </summary>
		public override void Read(IReader reader) {
			base.Read(reader);
			Description = reader.Read<string>("Description");
			Direction = reader.Read<DirectionType>("Direction");
			Type = reader.Read<CanonicalType>("Type");
		}
	}
}
