using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// Command to unlock the base template.
    /// We don't put this command in an undo group!
    /// Note: To prevent that the MVC undo stack will be emptied, this command has the skip undo attribute.
    /// The ChangeTracker still works fine.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    [SkipUndo]
    public class UnlockTemplate : Command
    {
        /// <summary>
        /// Release the lock on the base template.
        /// </summary>
        public override void Handle()
        {
            // The as cast yields null for a target that is not a BaseTemplate, and Release then
            // receives null. The SkipUndo attribute keeps this command off the undo stack.
            Root.Release(Target as BaseTemplate);
        }
    }
}
