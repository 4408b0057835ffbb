/*
 * Holds the outcome of a move as a result summary: an XML element with the details, plus two lists
 * of instance keys, one for moved instances and one for linked ones. All three are plain get/set
 * members in the data contract, and this class neither fills them, checks them, nor keeps the two
 * lists in step.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Security;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.ServiceContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Logging;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// Represents the move summary information.
	/// </summary>
	[DataContract(Name="MoveSummary", Namespace="JaldeMex.ProcessExpert.Application")]
	public class MoveSummary : ResultSummary
	{
		/// <summary>
		/// Gets and sets the detailedsummary.
		/// </summary>
		[DataMember(Name="DetailedSummary", EmitDefaultValue=true)]
		public XElement DetailedSummary
		{
			get
			{
				return this._detailedsummary;
			}
			set
			{
				this._detailedsummary = value;
			}
		}
		/// <summary>
		/// Stays null until set; the setter stores the caller's element itself, not a copy.
		/// </summary>
		XElement _detailedsummary = default(XElement);
		
		/// <summary>
		/// Gets and sets the movedinstancekeys.
		/// </summary>
		[DataMember(Name="MovedInstanceKeys", EmitDefaultValue=true)]
		public List<long> MovedInstanceKeys
		{
			get
			{
				// Returns the stored list itself, so a caller that adds keys changes this
				// summary's contents.
				return this._movedinstancekeys;
			}
			set
			{
				this._movedinstancekeys = value;
			}
		}
		/// <summary>
		/// Starts as null, not as an empty list, so callers must check before adding keys; an unset
		/// list is still written out because EmitDefaultValue is true.
		/// </summary>
		List<long> _movedinstancekeys = default(List<long>);
		
		/// <summary>
		/// Gets and sets the linkedinstancekeys.
		/// </summary>
		[DataMember(Name="LinkedInstanceKeys", EmitDefaultValue=true)]
		public List<long> LinkedInstanceKeys
		{
			get
			{
				return this._linkedinstancekeys;
			}
			set
			{
				this._linkedinstancekeys = value;
			}
		}
		List<long> _linkedinstancekeys = default(List<long>);
	}
}
