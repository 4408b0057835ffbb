/*
 * Sets a property on the aggregate itself by calling a method named Update plus the property name
 * and passing Value; for Property "Title" the target is UpdateTitle.
 */
using JaldeMex.ProcessExpert.Templatization;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
	public class UpdateProperty : Command
	{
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

		public UpdateProperty()
		{
		}

		public override void Handle()
		{
			try
			{
				string methodName = string.Format(CultureInfo.InvariantCulture, "Update{0}", new object[] { this.Property });
				object[] value = new object[] { this.Value };
				Helper.Invoke(base.Aggregate, methodName, value);
			}
			catch (TargetInvocationException targetInvocationException)
			{
				// Unwraps reflection's wrapper so the caller gets the exception thrown by the
				// update method itself.
				throw targetInvocationException.InnerException;
			}
		}
	}
}
