/*
 * A concrete parameter that is its own Origin and allows underscores in its identifier. Read turns
 * an empty DefaultValue into null, so empty and missing defaults match. Comparer sorts parameters
 * by where their identifier appears in a given list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Parameter : BaseParameter
	{
		public override Parameter Origin { get { return this; } }
		public override bool IsUnderscoreAllowed { get { return true; } }

		internal Parameter() { }

		public override void Read(IReader reader)
		{
			base.Read(reader);
			if (string.IsNullOrEmpty(this.DefaultValue)) this.DefaultValue = null;
		}

		internal class Comparer : IComparer<BaseParameter>
		{
			private readonly List<string> list;

			public Comparer(IEnumerable<string> identifiers)
			{
				list = identifiers.ToList();
			}

			/// <summary>
			/// Deferred parameters sort by their origin's identifier. Unlisted identifiers get -1
			/// and come first: with [p, q], r sorts before p, and p before q.
			/// </summary>
			public int Compare(BaseParameter x, BaseParameter y)
			{
				var a = x.IsDeferred ? x.Origin.Identifier : x.Identifier;
				var b = y.IsDeferred ? y.Origin.Identifier : y.Identifier;

				return list.IndexOf(a).CompareTo(list.IndexOf(b));
			}
		}
	}
}
