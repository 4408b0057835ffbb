using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using PEApp = JaldeMex.ProcessExpert.Application;
using FoundationUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Command_Classes
    
    /// <summary>
    /// Unlike the other commands, this derives from UserCommand, so it is not bound to a target.
    /// </summary>
    [DataContract(Name="GetSupportedProjects",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class GetSupportedProjects:UserCommand
    {
        private List<SupportedProjectInfo> _listofprojectinfo;

        #region Operation_Overrides
        /// <summary>
        /// The list of supported projects is carried in the command itself and may be null when it
        /// is sent out.
        /// </summary>
        [DataMember(Name = "ListOfProjectInfo")]
        public List<SupportedProjectInfo> ListOfProjectInfo
        {
            get { return _listofprojectinfo; }
            set { _listofprojectinfo = value; }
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
    #endregion Command_Classes
}
