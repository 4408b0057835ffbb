using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	/// <summary>
	/// An executable of a project, seen by the parts that cannot know its class.
	/// </summary>
	public interface IExecutable : IEntity, JaldeMex.ProcessExpert.Data.Externalization.IExternalizable
	{
	}
}
