/*
 * Represents an abstract executable template block whose extension slots are the member
 * compartments with identifier "Extension". IsExtensible and Extensions are recomputed from
 * Members on every read, and UpdateFunctionExtensions adds or deletes those compartments so their
 * count matches a requested number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization
{
	/// <summary>
	/// Represents executable templates defining state, actors, computational branches, and computations.
	/// </summary>
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public abstract class Function : Block, IFunction
	{
		protected string Arguments => "Arguments";
		protected string Results => "Results";

		/// <summary>
		/// Identifies extension compartments applied to a function.
		/// </summary>
		public string Extension => "Extension";

		[DataMember]
		public bool IsExtensible 
		{
			// True as soon as one compartment named "Extension" exists among Members.
			get { return Extensions.Any(); }
			internal set { Helper.Drain(value); }
		}

		/// <summary>
		/// Matches compartments by exact identifier; other compartments such as arguments or
		/// results are ignored.
		/// </summary>
		public IEnumerable<Compartment> Extensions => Members.OfType<Compartment>().Where(c => c.Identifier == Extension);

		#region Construction

		/// <summary>
		/// Initializes an instance of <see cref="Function"/>.
		/// </summary>
		protected internal Function()
		{
		}
		#endregion Construction

		#region Creation

		protected Argument CreateArgument(string compartment, DirectionType direction, CanonicalType type, string identifier)
		{
			return CreatePin<Argument>(compartment, direction, type, identifier);
		}

		#endregion Creation
		#region Modification

		internal void UpdateFunctionExtensions(int count)
		{
			int actual = Extensions.Count();
			// For example, with 2 extensions, a count of 4 adds two copies and a count of 1
			// deletes one; an equal count deletes nothing.
			if (count > actual) // ADD...
			{
				var last = Extensions.Last();
				for (int i = actual; i < count; i++)
				{
					var extension = Helper.Replicate(last);
					// Each copy is given this function as owner before it is inserted after the
					// last extension.
					extension.Owner = this;

					Helper.InsertAfter(Members, last, extension);
				}
			}

			else // REMOVE...
			{
				for (int i = actual; i > count; i--)
				{
					// Extensions is queried again on every pass, so Last() always picks the
					// current final extension after the previous deletion.
					DeleteMember(Extensions.Last());
				}
			}
		}
		#endregion Modification
	}
}
