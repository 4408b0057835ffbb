/*
 * A BaseTemplate that records an interface type, an execution order and two port names, PortA and
 * PortB. Type and ExecutionOrder raise PropertyChanged only when their values change, while the
 * port names are plain strings assigned without notification. Reload copies the four values from
 * another Interface after the base reload. The class keeps no links of its own, so all
 * relationship updates go to the base.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "Interface", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class Interface : BaseTemplate, IIdentifiable
    {
        private InterfaceType _type;

        [DataMember(Name = "Type")]
        public InterfaceType Type
        {
            get { return _type; }

            internal set
            {

                if (_type != value)
                {
                    _type = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }

        private ExecutionOrderType _executionorder;

        [DataMember(Name = "ExecutionOrder")]
        public ExecutionOrderType ExecutionOrder
        {
            get { return _executionorder; }

            internal set
            {

                if (_executionorder != value)
                {
                    _executionorder = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ExecutionOrder"));
                }
            }
        }


        /// <summary>
        /// PortA and PortB hold names as text rather than references, so nothing here resolves or
        /// checks them.
        /// </summary>
        private string _porta;

        [DataMember(Name = "PortA")]
        public string PortA
        {
            get { return _porta; }

            // There is no equality check or event, so a port name changed by a reload is not
            // reported to listeners.
            internal set
            {
                _porta = value;
            }
        }

        private string _portb;

        [DataMember(Name = "PortB")]
        public string PortB
        {
            get { return _portb; }

            internal set
            {
                _portb = value;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            // A null or non-Interface argument skips the copy.
            Interface data = newValue as Interface;
            if (data != null)
            {
                // Type and ExecutionOrder may each raise one PropertyChanged during this copy, in
                // that order, before the silent port assignments.
                Type = data.Type;
                ExecutionOrder = data.ExecutionOrder;
                PortA = data.PortA;
                PortB = data.PortB;

            }
        }

        /// <summary>
        /// Override the callback method for deleting objects
        /// </summary>
        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
