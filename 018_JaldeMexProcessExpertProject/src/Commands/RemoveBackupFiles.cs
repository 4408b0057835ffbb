using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseObject;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using EssentialsUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using Pesys = JaldeMex.ProcessExpert.PesysExecution;
using PEApp = JaldeMex.ProcessExpert.Application;


namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Names the backup files to remove for the target.
    /// </summary>
    [DataContract(Name="RemoveBackupFiles",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class RemoveBackupFiles:StaticTargetCommand
    {
        private List<string> _filenames;

        #region Operation_Overrides
        /// <summary>
        /// The names are passed exactly as given. The list may be null, empty or contain
        /// duplicates, and no path check is done here.
        /// </summary>
        [DataMember(Name="FileNames")]
        public List<string> FileNames
        {
            get { return _filenames; }
            set { _filenames = value; }
        }

        /// <summary>
        /// Initializes this instance.
        /// This inherited this.Initialize(), currently will do nothing for command objects
        /// It is required to call base.Initialize() from any derived class.
        /// </summary>
        public override void Initialize()
        {
        }
        #endregion Operation_Overrides
    }
}
