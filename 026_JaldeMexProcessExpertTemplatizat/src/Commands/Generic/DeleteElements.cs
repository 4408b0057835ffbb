/*
 * Deletes several targets as one command by handing the work to DeleteBindings and to one
 * DeleteElement per target. The bindings in BindingsList are removed first, and then each entity
 * target is removed.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
	public class DeleteElements : MultitargetCommand<ExpectedObjectsResult>
	{
		[DataMember]
		public List<Binding> BindingsList
		{
			get;
			set;
		}

		public DeleteElements()
		{
		}

		/// <summary>
		/// True only when a DeleteElement built for each target with this aggregate can execute;
		/// with no targets, All yields true.
		/// </summary>
		public override bool CanExecute()
		{
			return this.Targets.All<object>((object target) => (new DeleteElement()
			{
				Aggregate = base.Aggregate,
				Target = target
			}.CanExecute() ? true : false));
		}

		public override ExpectedObjectsResult Handle()
		{
			// A null or empty BindingsList skips binding deletion.
			if (this.BindingsList != null && this.BindingsList.Any<Binding>())
			{
				(new DeleteBindings()
				{
					Aggregate = base.Aggregate,
					TargetList = this.BindingsList
				}).Execute();
			}
			// Targets that are not Entity are skipped. The Nonexistent filter is lazy, so each
			// state is read after the earlier deletions have run.
			foreach (Entity entity in this.Targets.OfType<Entity>().Where<Entity>((Entity target) => target.EntityState != EntityState.Nonexistent))
			{
				(new DeleteElement()
				{
					Aggregate = base.Aggregate,
					Target = entity
				}).Execute();
			}
			return Helper.GetDefaultExpectedResult();
		}
	}
}
