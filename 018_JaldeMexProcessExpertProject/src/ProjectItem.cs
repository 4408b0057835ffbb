/*
 * Abstract base for the project model's entities, adding a modified flag, a validity status, a
 * lock-display flag, an identifier and a description to Entity. Each property raises
 * PropertyChanged only when its value changes. Reload copies all five from another ProjectItem
 * through those setters after Entity's own reload. Project, Container, AssignmentMember and
 * PeService all build on this class and call its Reload before copying their own state.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "ProjectItem", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class ProjectItem : JaldeMex.ProcessExpert.Data.Entity, IIdentifiable
	{
        /// <summary>
        /// These are the backing fields for the first three properties; the last two keep their
        /// fields beside each property.
        /// </summary>
        private bool _ismodified;
        private ValidityStatusType _validitystatus;
        private bool _showlock;
        [DataMember(Name = "IsModified")]
        public bool IsModified
        {
            get
            {
                return this._ismodified;
            }
            set
            {
                if (_ismodified != value)
                {
                    this._ismodified = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
                }
            }
        }

        [DataMember(Name = "ValidityStatus")]
        public ValidityStatusType ValidityStatus
        {
            get
            {
                return this._validitystatus;
            }
            set
            {
                if (_validitystatus != value)
                {
                    this._validitystatus = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ValidityStatus"));
                }
            }
        }

        /// <summary>
        /// The property is virtual, so a subclass may override it, and both Reload and
        /// data-contract deserialization assign through whichever override is in effect.
        /// </summary>
        [DataMember(Name = "ShowLock")]
        public virtual bool ShowLock
        {
            get
            {
                return this._showlock;
            }
            set
            {
                if (_showlock != value)
                {
                    this._showlock = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ShowLock"));
                }
            }
        }

			string _identifierk__backingproperty;
        [DataMember(Name = "Identifier")]
		public string Identifier
		{
			// Identifier and Description compare strings ordinally, so an edit that only changes
			// letter case counts as a change.
			get { return _identifierk__backingproperty; }
			set
			{
				if (_identifierk__backingproperty != value)
				{
					_identifierk__backingproperty = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
				}
			}
		}

			string _descriptionk__backingproperty;
        [DataMember(Name = "Description")]
		public string Description
		{
			get { return _descriptionk__backingproperty; }
			set
			{
				if (_descriptionk__backingproperty != value)
				{
					_descriptionk__backingproperty = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Description"));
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
            // A newValue that is null or is not a ProjectItem leaves these properties untouched
            // after the base reload.
            ProjectItem obj = newValue as ProjectItem;
            if (obj != null)
            {
                // IsModified is overwritten with obj's value and is not set as a side effect of
                // copying the other properties.
                this.IsModified = obj.IsModified;

                this.ValidityStatus = obj.ValidityStatus;

                this.ShowLock = obj.ShowLock;

                this.Identifier = obj.Identifier;

                this.Description = obj.Description;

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
