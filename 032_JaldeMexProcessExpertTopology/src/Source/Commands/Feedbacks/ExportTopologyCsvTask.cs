/*
 * Defines a serializable task record that holds only an integer Id; unlike the other contracts
 * here, it derives from no base type.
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

namespace JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks
{
    /// <summary>
    /// ExportTopologyCsv Task Class.
    /// </summary>
    [DataContract(Name = "ExportTopologyCsvTask",Namespace = "JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public partial class ExportTopologyCsvTask 
    {
        #region DataContract Members

        /// <summary>
        /// Defaults to 0, so a task whose Id was never set, or whose element was missing, cannot be
        /// told apart from one with Id 0. Any int, including a negative one, is accepted.
        /// </summary>
        private int _id;

        /// <summary>
        /// Task Id
        /// </summary>
        [DataMember(Name = "Id")]
        public int Id { 
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        #endregion DataContract Members
    }
}
