/*
 * Adds a parent-enabled flag and a parent path to ProjectItem for abstract assignment members.
 * Both properties raise PropertyChanged only when the value changes. Reload first lets ProjectItem
 * and Entity copy their state and then copies these two through the setters. The other overrides
 * only pass the call to the base class.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "AssignmentMember", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class AssignmentMember : ProjectItem, IIdentifiable 
	{
        private bool _isparentenabled;
        private string _parentpath;

        [DataMember(Name = "IsParentEnabled")]
        public bool IsParentEnabled
        {
            get
            {
                return this._isparentenabled;
            }
            set
            {
                if (_isparentenabled != value)
                {
                    this._isparentenabled = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsParentEnabled"));
                }
            }
        }

        [DataMember(Name = "ParentPath")]
        public string ParentPath
        {
            get
            {
                return this._parentpath;
            }
            set
            {
                // String inequality is ordinal and case-sensitive here, so a change of letter case
                // alone counts as a change and raises the event, while null replaced by null does
                // not.
                if (_parentpath != value)
                {
                    this._parentpath = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentPath"));
                }
            }
        }


		#region Override methods
		public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            AssignmentMember obj = newValue as AssignmentMember;
            if (obj != null)
            {
                // Because the values go through the setters, only values that differ from the
                // current ones raise notifications.
                this.IsParentEnabled = obj.IsParentEnabled;

                this.ParentPath = obj.ParentPath;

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
		#endregion

	}
}
