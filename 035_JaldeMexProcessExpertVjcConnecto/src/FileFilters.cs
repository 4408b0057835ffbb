namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Names the files of a content that a command leaves out.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    [KnownType(typeof(FilterAllExcept))]
    [KnownType(typeof(FilterMultipleFiles))]
    public abstract class FileFilter
    {
    }

    /// <summary>
    /// Leaves out every file but the ones named.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class FilterAllExcept : FileFilter
    {
        public FilterAllExcept(params string[] files)
        {
            this.Files = files.ToList();
        }

        [DataMember]
        public List<string> Files { get; set; }
    }

    /// <summary>
    /// Leaves out the files named.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class FilterMultipleFiles : FileFilter
    {
        public FilterMultipleFiles(IEnumerable<string> files)
        {
            this.Files = files.ToList();
        }

        [DataMember]
        public List<string> Files { get; set; }
    }
}
