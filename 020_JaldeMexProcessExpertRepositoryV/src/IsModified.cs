/*
 * Reports whether any cached file has changed state. It always sets ReadWrite and succeeds, so
 * AccessContent releases the cache and fills the change lists.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class IsModified : AccessContent
    {
        protected override ToolCommandResultBase Execute()
        {
            Behavior = Behavior.ReadWrite;
            // Any is false for an empty status map, so a cache with no files reports Modified =
            // false.
            return new ModifiedResult { Modified = ContentCache.FilesStatus.Values.Any(fileState => fileState != FileState.Unchanged), HasSucceeded = true };
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class ModifiedResult : AccessContentResult
    {
        [DataMember]
        public bool Modified { get; set; }
    }
}
