/*
 * Defines a plain Command that carries a deployable equipment item, a redeploy-last-project flag
 * and a selected service handler. Unlike the user and static-target commands here, it has no
 * Initialize override. Its three members are stored as given, with no checks or links between
 * them.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "UpdateAndGetSafetySignature",
        Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class UpdateAndGetSafetySignature : Command
    {
        #region DataContract Members

        /// <summary>
        /// Interface-typed, so the runtime object assigned must be of a type the serializer knows;
        /// otherwise writing the command fails.
        /// </summary>
        private IDeployable _deployable;

        /// <summary>
        /// Deployable Equipment (Device or Application)
        /// </summary>
        [DataMember(Name = "Deployable")]
        public IDeployable Deployable
        {
            get { return _deployable; }
            set
            {
                _deployable = value;
            }
        }

        /// <summary>
        /// False by default, including when the element is absent on receipt.
        /// </summary>
        private bool _redeploylastproject;

        /// <summary>
        /// Indicates if Undeploy has to be called or not
        /// </summary>
        [DataMember(Name = "ReDeployLastProject")]
        public bool ReDeployLastProject
        {
            get { return _redeploylastproject; }
            set
            {
                _redeploylastproject = value;
            }
        }

        /// <summary>
        /// Null until set. Nothing here checks that the handler relates to Deployable.
        /// </summary>
        private ServiceHandler _selectedservicehandler;

        /// <summary>
        /// Selected ServiceHandler like FTP, MMS, etc.
        /// </summary>
        [DataMember(Name = "SelectedServiceHandler")]
        public ServiceHandler SelectedServiceHandler
        {
            get { return _selectedservicehandler; }
            set
            {
                _selectedservicehandler = value;
            }
        }

        #endregion DataContract Members
    }
}
