/*
 * Implements IFolderSettings with one serialized integer, FolderPerRow. The setter raises
 * PropertyChanged only on a real change, and Reload copies the value from another UserSettings.
 * The other overrides defer to Entity.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "UserSettings", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class UserSettings : Entity, IFolderSettings
        {
                private int _folderperrow;

                #region Public Properties

                [DataMember(Name = "FolderPerRow")]
                public virtual int FolderPerRow
                {
                        get { return _folderperrow; }
                        // There is no range check, so zero or a negative number is stored as
                        // given.
                        internal set
                        {
                                if (_folderperrow != value)
                                {
                                        _folderperrow = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("FolderPerRow"));
                                }
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or differently typed argument leaves only the base reload
                        // applied.
                        var c = newValue as UserSettings;
                        if (c != null)
                        {
                                // This goes through the setter, so listeners hear "FolderPerRow"
                                // only when the number differs. For example, 3 to 4 raises the
                                // event and 4 to 4 does not.
                                FolderPerRow = c.FolderPerRow;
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
