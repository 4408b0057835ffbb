/*
 * A CommandTriggerArgs subclass describing a value change: an Expression string together with the
 * OldValue and NewValue objects. All three are serialized as given.
 */
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Core
{
    [DataContract(Name = "UpdateArgs", Namespace = "JaldeMex.ProcessExpert.Core")]
    public class UpdateArgs : CommandTriggerArgs
    {
        #region Properties
        private string _expression;
        /// <summary>
        /// Both values are typed object, so each runtime type must be known to the data contract
        /// serializer. No comparison between old and new is made here, so equal values are kept as
        /// they are.
        /// </summary>
        private object _oldvalue;
        private object _newvalue;
        /// <summary>
        /// Gets or sets Expression
        /// </summary>
        [DataMember(Name = "Expression")]
        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }
        /// <summary>
        /// Gets or sets OldValue
        /// </summary>
        [DataMember(Name = "OldValue")]
        public object OldValue
        {
            get { return _oldvalue; }
            set { _oldvalue = value; }
        }
        /// <summary>
        /// Gets or sets NewValue
        /// </summary>
        [DataMember(Name = "NewValue")]
        public object NewValue
        {
            get { return _newvalue; }
            set { _newvalue = value; }
        }
        #endregion
    }
}
