/*
 * Returns two independent flags on top of the base Result: whether the safe signature changed and
 * whether signature calculation was skipped. Both default to false, so a result in which neither
 * is set reports an unchanged signature that was not skipped.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "SafeSignatureResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class SafeSignatureResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
    {
        #region DataContract Members

        private bool _issafesignaturechanged;

        /// <summary>
        /// Is Check Box for Safe Signature Changed is true or false
        /// </summary>
        [DataMember(Name = "IsSafeSignatureChanged")]
        public bool IsSafeSignatureChanged
        {
            get { return _issafesignaturechanged; }
            set
            {
                // Stored as given, with no side effect.
                _issafesignaturechanged = value;
            }
        }

        /// <summary>
        /// Kept separate from IsSafeSignatureChanged. When this is true, the changed flag still
        /// holds whatever was set, because nothing here clears or derives it from this one.
        /// </summary>
        private bool _skippedsignaturecalculation;

        /// <summary>
        /// Indicates whether to skip signature calculation upon deployment like for M580 devices Topology validation
        /// </summary>
        [DataMember(Name = "SkippedSignatureCalculation")]
        public bool SkippedSignatureCalculation
        {
            get { return _skippedsignaturecalculation; }
            set
            {
                _skippedsignaturecalculation = value;
            }
        }

        #endregion DataContract Members
    }
}
