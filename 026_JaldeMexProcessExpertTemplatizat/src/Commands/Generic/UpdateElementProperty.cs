/*
 * Updates one property of an element by calling a method on the aggregate named Update, then a
 * type name, then the property name. The element's own type is tried first, then each base type up
 * to object, so the most derived match wins.
 */
using JaldeMex.ProcessExpert.Data;
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
	public class UpdateElementProperty : Command
	{
		[DataMember]
		public JaldeMex.ProcessExpert.Data.Entity Element
		{
			get;
			set;
		}

		[DataMember]
		public string Property
		{
			get;
			set;
		}

		[DataMember]
		public object Value
		{
			get;
			set;
		}

		public UpdateElementProperty()
		{
		}

		public override void Handle()
		{
			Type type = this.Element.GetType();
			// Example: an Element of type B deriving from A, with Property "Size", tries
			// UpdateBSize and then UpdateASize. If neither exists, MissingMethodException is
			// thrown. A null Element throws at GetType.
			while (type != null && type != typeof(object))
			{
				MethodInfo method = base.Aggregate.GetType().GetMethod(string.Format(CultureInfo.InvariantCulture, "Update{0}{1}", new object[] { type.Name, this.Property }), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
				{
					type = type.BaseType;
				}
				else
				{
					try
					{
						method.Invoke(base.Aggregate, new object[] { this.Element, this.Value });
						return;
					}
					catch (TargetInvocationException targetInvocationException)
					{
						throw targetInvocationException.InnerException;
					}
				}
			}
			throw new MissingMethodException();
		}
	}
}
