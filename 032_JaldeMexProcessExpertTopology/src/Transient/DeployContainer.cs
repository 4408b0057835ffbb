/*
 * Records a deployable container's identifier along with the times it was last generated and last
 * refined. It is a plain serializable record with public setters and no notifications.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System;
    using System.Runtime.Serialization;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region DeployContainer
	[DataContract(Name = "DeployContainer", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class DeployContainer
	{
		#region Instance Variables

		private string _identifier;
		/// <summary>
		/// An unset DateTime stays at DateTime.MinValue. Because EmitDefaultValue is true, that
		/// value is still written out when serialized.
		/// </summary>
		private DateTime _lastgenerated;
		private DateTime _lastrefined;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "Identifier")]
		public string Identifier 
		{ 
			get { return _identifier; }
			set { _identifier = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "LastGenerated")]
		public DateTime LastGenerated 
		{ 
			get { return _lastgenerated; }
			// Stores the value as given, with no DateTimeKind conversion and no check that
			// LastRefined follows it.
			set { _lastgenerated = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "LastRefined")]
		public DateTime LastRefined 
		{ 
			get { return _lastrefined; }
			set { _lastrefined = value; }
		}
		#endregion
	}
	#endregion


}
