/*
 * Defines a global content type, serialized through data contracts, that adds one string property,
 * Dummy, to GlobalContent. Reload first lets the base class apply the incoming value, then copies
 * Dummy when that value is the same type. The other overrides pass straight through to the base.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Repository.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Repository
{
    [DataContract(Name = "GlobalProjectContent", Namespace = "JaldeMex.ProcessExpert.Vjc.Repository")]
    public class GlobalProjectContent : GlobalContent
    {
        private string _dummy = null;

        [DataMember(Name = "Dummy")]
        public string Dummy
        {
            get { return _dummy; }
            // Only code in the same assembly can assign Dummy; other callers can only read it.
            internal set
            {
                // Equal values are skipped, so no PropertyChanged fires when a reload copies the
                // same string.
                if (_dummy != value)
                {
                    _dummy = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dummy"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            // A null newValue or one of another type leaves Dummy as it was after the base reload.
            GlobalProjectContent newContent = newValue as GlobalProjectContent;
            if (newContent != null)
            {
                this.Dummy = newContent.Dummy;
            }
        }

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
