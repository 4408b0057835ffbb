/*
 * Pastes copied content into the aggregate. Data holds a serialized CopyResult, which is read on
 * first use and passed with Position to a method named Paste on the aggregate. The objects that
 * method returns become the command's expected result. A transient notification is built only when
 * the aggregate is a Group, and the aggregate may be locked.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
	public class Paste : Command<ExpectedObjectsResult>
	{
		private CopyResult copyResult;

		/// <summary>
		/// Null while Data is null; otherwise the first deserialized value is cached in copyResult
		/// and returned on every later read.
		/// </summary>
		private CopyResult CopyResult
		{
			get
			{
				if (this.Data == null)
				{
					return null;
				}
				return this.copyResult ?? (this.copyResult = Helper.Deserialize<CopyResult>(this.Data));
			}
		}

		protected override TransientNotification Notification
		{
			get
			{
				// For a Group, the message names the pasted entity type, or uses an empty string
				// when Data is null.
				if (base.Aggregate is Group)
				{
					return new TransientNotification("Paste", Helper.Format(base.Aggregate), Domain.ActionMessage("Paste {0}", this.CopyResult == null ? string.Empty : this.CopyResult.EntityType), (this.CopyResult == null ? string.Empty : this.CopyResult.EntityType));
				}
				return null;
			}
		}

		[DataMember]
		public string Data
		{
			get;
			set;
		}

		[DataMember]
		public Position Position
		{
			get;
			set;
		}

		public Paste()
		{
		}

		public override ExpectedObjectsResult Handle()
		{
			ExpectedObjectsResult expectedObjectsResult;
			try
			{
				string methodName = "Paste";
				// The aggregate's Paste method receives the copy result, this Position and
				// default(Position), in that order.
				object[] copyResult = new object[] { this.CopyResult, this.Position, default(Position) };
				IEnumerable enumerable = Helper.Invoke(base.Aggregate, methodName, copyResult) as IEnumerable;
				// A return value that is not IEnumerable, including null, gives an empty list
				// instead of a failure.
				List<object> list = (enumerable != null ? enumerable.OfType<object>().ToList<object>() : new List<object>());
				expectedObjectsResult = new ExpectedObjectsResult(list);
			}
			catch (TargetInvocationException targetInvocationException)
			{
				// Rethrowing the inner exception lets callers see the error raised inside Paste
				// rather than the reflection wrapper.
				throw targetInvocationException.InnerException;
			}
			return expectedObjectsResult;
		}

		protected override bool CanLockAggregate()
		{
			return true;
		}
	}
}
