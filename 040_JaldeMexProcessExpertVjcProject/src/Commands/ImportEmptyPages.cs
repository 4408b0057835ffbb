using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command object 
    /// </summary>
    [DataContract(Name = "ImportEmptyPages", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ImportEmptyPages : StaticTargetCommand
    {
        /// <summary>
        /// This holds a file path as plain text and defaults to null, and nothing here checks it.
        /// </summary>
        private String _importcsvfile;

        /// <summary>
        /// The serialized key is "ImportCsvFile", so peers rely on that exact spelling.
        /// </summary>
        [DataMember(Name = "ImportCsvFile")]
        public String ImportCsvFile
        {
            get { return _importcsvfile; }
            set { _importcsvfile = value; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
